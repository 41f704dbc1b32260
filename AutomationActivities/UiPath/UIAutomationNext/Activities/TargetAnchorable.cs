using System.Activities;
using System.ComponentModel;
using UiPath.Shared.ObjectLibrary;
using UiPath.UIAutomationNext.Attributes;
using UiPath.UIAutomationNext.Contracts;
using UiPath.UIAutomationNext.Enums;
using Resources = UiPath.UIAutomationNext.Properties.UiPath_UIAutomationNext;

namespace UiPath.UIAutomationNext.Activities
{
    /// <summary>
    /// The target of an activity with up to three anchors, the elements near it that tell it apart
    /// from similar ones. It owns itself and its anchors.
    /// </summary>
    public class TargetAnchorable : Target, ITargetAnchorable, IObjectReference
    {
        private readonly Target[] _anchors = new Target[3];

        public TargetAnchorable()
        {
            OwnerTarget = this;
        }

        [LocalizedDisplayName(nameof(Resources.PropertyScopeSelector))]
        public InArgument<string> ScopeSelectorArgument { get; set; }

        public InArgument<NWaitForReady> WaitForReadyArgument { get; set; }

        public NElementVisibility Visibility { get; set; }

        public bool IsResponsive { get; set; }

        public float DesignTimeScaleFactor { get; set; } = 1;

        public SelectorStrategy SelectionStrategy { get; set; }

        public NTargetVersion Version { get; set; }

        public string BrowserURL { get; set; }

        public string InformativeScreenshot { get; set; }

        public PointOffset PointOffset { get; set; }

        /// <summary>
        /// The object library entry the target is linked to; empty when it is linked to none.
        /// </summary>
        public string Reference { get; set; }

        /// <summary>
        /// The hash of the library content the target was linked with.
        /// </summary>
        public string ContentHash { get; set; }

        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public NWaitForReady WaitForReady { get; set; }

        [LocalizedDisplayName(nameof(Resources.PropertyAnchor1))]
        public Target Anchor0
        {
            get => _anchors[0];
            set => SetAnchor(0, value);
        }

        [LocalizedDisplayName(nameof(Resources.PropertyAnchor2))]
        public Target Anchor1
        {
            get => _anchors[1];
            set => SetAnchor(1, value);
        }

        [LocalizedDisplayName(nameof(Resources.PropertyAnchor3))]
        public Target Anchor2
        {
            get => _anchors[2];
            set => SetAnchor(2, value);
        }

        /// <summary>
        /// The anchors that are set, in order; setting it replaces them all.
        /// </summary>
        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public IList<Target> Anchors
        {
            get => _anchors.Where(a => a != null).ToList();
            set
            {
                for (var i = 0; i < _anchors.Length; i++)
                {
                    SetAnchor(i, value?.ElementAtOrDefault(i));
                }
            }
        }

        /// <summary>The number of anchors that are set.</summary>
        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public int AnchorCount => _anchors.Count(a => a != null);

        /// <summary>
        /// Puts the anchor in the first free place; a fourth anchor is not kept.
        /// </summary>
        public void AddAnchor(ITarget anchor)
        {
            var index = Array.IndexOf(_anchors, null);
            if (index >= 0)
            {
                SetAnchor(index, (Target)anchor);
            }
        }

        public override IEnumerable<ITarget> GetAnchors() => Anchors;

        public int GetAnchorIndex(ITarget anchor) => Anchors.IndexOf(anchor as Target);

        public bool HasObjectLibraryContent() => !string.IsNullOrEmpty(Reference);

        /// <summary>
        /// Unlinks the target from its repository entry, as the copy saved as a new entry must be.
        /// </summary>
        public void Reset() => Reference = ContentHash = null;

        IObjectReference IObjectReference.ShallowCopy() => (TargetAnchorable)MemberwiseClone();

        public void EnforceFriendlyName(string friendlyName) => FriendlyName = friendlyName;

        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public double CvImageScale { get; private set; }

        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public string CvImageId { get; private set; }

        public void SetCvImageTelemetry(double scale, string imageId)
        {
            CvImageScale = scale;
            CvImageId = imageId;
        }

        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        internal UiPath.UIAutomationNext.Models.UiNodeTelemetryData NodeTelemetryData { get; private set; }

        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public string WebsiteUrl { get; private set; }

        internal void SetTelemetryInitialData(UiPath.UIAutomationNext.Models.UiNodeTelemetryData nodeData, string websiteUrl)
        {
            NodeTelemetryData = nodeData;
            WebsiteUrl = websiteUrl;
        }

        public bool UsesSemantic() => SearchSteps.HasFlag(TargetSearchSteps.SemanticSearch);

        /// <summary>
        /// Drops, from the target and each anchor, the arguments of the selector and text steps it
        /// no longer searches by, so that only what its search uses is kept.
        /// </summary>
        public void CleanupUnusedSteps()
        {
            foreach (Target target in new ITarget[] { this }.Concat(GetAnchors()).OfType<Target>())
            {
                if (!target.IsEnabled(TargetSearchSteps.Selector))
                {
                    target.FullSelectorArgument = null;
                }

                if (!target.IsEnabled(TargetSearchSteps.FuzzySelector))
                {
                    target.FuzzySelectorArgument = null;
                }

                if (!target.IsEnabled(TargetSearchSteps.Ocr))
                {
                    target.CvTextArgument = null;
                }
            }
        }

        ITarget ITarget.DeepCopy() => DeepCopy();

        public new TargetAnchorable DeepCopy()
        {
            var copy = new TargetAnchorable();
            DeepCopyTo(copy);
            return copy;
        }

        public override void DeepCopyTo(ITarget other)
        {
            if (other is TargetAnchorable copy)
            {
                DeepCopyTo(copy);
            }
            else
            {
                base.DeepCopyTo(other);
            }
        }

        public void DeepCopyTo(TargetAnchorable copy)
        {
            CopyTo(copy);
            copy.ScopeSelectorArgument = CopyArgument(ScopeSelectorArgument);
            copy.WaitForReadyArgument = CopyArgument(WaitForReadyArgument);
            copy.Visibility = Visibility;
            copy.IsResponsive = IsResponsive;
            copy.DesignTimeScaleFactor = DesignTimeScaleFactor;
            copy.SelectionStrategy = SelectionStrategy;
            copy.Version = Version;
            copy.BrowserURL = BrowserURL;
            copy.InformativeScreenshot = InformativeScreenshot;
            copy.PointOffset = PointOffset == null ? null : new PointOffset { X = CopyArgument(PointOffset.X), Y = CopyArgument(PointOffset.Y), Position = PointOffset.Position };
            copy.Reference = Reference;
            copy.ContentHash = ContentHash;
            copy.WaitForReady = WaitForReady;
            copy.Anchors = Anchors.Select(a => a.DeepCopy()).ToList();
        }

        private void SetAnchor(int index, Target anchor)
        {
            _anchors[index] = anchor;
            if (anchor != null)
            {
                anchor.OwnerTarget = this;
            }
        }
    }
}
