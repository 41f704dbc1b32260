using System.Activities;
using System.ComponentModel;
using System.Drawing;
using UiPath.UIAutomationNext.Attributes;
using UiPath.UIAutomationNext.Contracts;
using UiPath.UIAutomationNext.Enums;
using Resources = UiPath.UIAutomationNext.Properties.UiPath_UIAutomationNext;

namespace UiPath.UIAutomationNext.Activities
{
    /// <summary>
    /// A UI element as the activities describe it: how it can be found, by which search steps, and
    /// the values of its selectors and texts resolved for the current run. On its own it is an
    /// anchor of a <see cref="TargetAnchorable"/>.
    /// </summary>
    public class Target : IArgumentTarget, IDisposable
    {
        /// <summary>
        /// Every named value, read once and in ascending value order. It includes None and any
        /// named combination, and it sets the order GetValidSearchSteps reports.
        /// </summary>
        private static readonly TargetSearchSteps[] s_searchSteps = (TargetSearchSteps[])Enum.GetValues(typeof(TargetSearchSteps));

        private string _scopeSelector;

        public string Id { get; set; }

        public Guid Guid { get; set; } = Guid.NewGuid();

        public string Text { get; set; }

        public string FriendlyName { get; set; }

        public UIElementType ElementType { get; set; }

        public GetTextMethod TextMethod { get; set; }

        public TargetType TargetType { get; set; }

        public TargetSearchSteps SearchSteps { get; set; }

        public double FuzzyAccuracy { get; set; }

        public int FuzzyMatches { get; set; }

        public double Accuracy { get; set; }

        public Rectangle DesignTimeRectangle { get; set; }

        [LocalizedDisplayName(nameof(Resources.PropertyPartialSelector))]
        public InArgument<string> FullSelectorArgument { get; set; }

        [LocalizedDisplayName(nameof(Resources.PropertyFuzzyPartialSelector))]
        public InArgument<string> FuzzySelectorArgument { get; set; }

        public InArgument<string> NativeTextArgument { get; set; }

        public InArgument<string> CvTextArgument { get; set; }

        public InArgument<string> SemanticTextArgument { get; set; }

        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public ITargetAnchorable OwnerTarget { get; set; }

        /// <summary>
        /// The window's selector; an anchor takes its owner's.
        /// </summary>
        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public string ScopeSelector
        {
            // Only a null own value falls back, so an empty string set here still overrides the
            // owner's. IsAnchor guarantees OwnerTarget is set before it is read.
            get => _scopeSelector ?? (IsAnchor() ? OwnerTarget.ScopeSelector : null);
            set => _scopeSelector = value;
        }

        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public string PartialSelector { get; set; }

        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public string FuzzyPartialSelector { get; set; }

        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public string NativeText { get; set; }

        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public string CvText { get; set; }

        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public UIVisionCategoryType CvType { get; set; }

        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Rectangle? CvElementArea { get; set; }

        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Rectangle? CvTextArea { get; set; }

        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public string CVScreenId { get; set; }

        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public string ImageBase64 { get; set; }

        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public NSemanticElementType SemanticElementType { get; set; }

        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public string[] SemanticTexts { get; set; }

        [Browsable(false)]
        public string FullSelector => ScopeSelector + PartialSelector;

        [Browsable(false)]
        public string FuzzySelector => ScopeSelector + FuzzyPartialSelector;

        public virtual IEnumerable<ITarget> GetAnchors() => Enumerable.Empty<ITarget>();

        public bool HasAnchors() => GetAnchors().Any();

        /// <summary>
        /// A target owned by itself is not an anchor.
        /// </summary>
        public bool IsAnchor() => OwnerTarget != null && !ReferenceEquals(OwnerTarget, this);

        /// <summary>
        /// None is excluded because HasFlag with zero is always true. A combined step counts only
        /// when all of its bits are set.
        /// </summary>
        public bool IsEnabled(TargetSearchSteps step) => step != TargetSearchSteps.None && SearchSteps.HasFlag(step);

        public void Enable(TargetSearchSteps step) => SearchSteps |= step;

        public void Disable(TargetSearchSteps step) => SearchSteps &= ~step;

        /// <summary>
        /// Lets go of the owner of a target that is dropped before it is used.
        /// </summary>
        public void Dispose() => OwnerTarget = null;

        public void CleanSearchStep(TargetSearchSteps step)
        {
            // The step is cleared on this target and on every anchor. Only ComputerVision and
            // ImageBase64 also drop their data; other steps are just disabled.
            foreach (var target in new ITarget[] { this }.Concat(GetAnchors()))
            {
                target.Disable(step);
                // Compared with ==, so a combined value that includes ComputerVision disables the
                // bits but keeps the CV data.
                if (step == TargetSearchSteps.ComputerVision)
                {
                    target.CvText = null;
                    target.CvType = UIVisionCategoryType.Unknown;
                    target.CvElementArea = null;
                    target.CvTextArea = null;
                    target.CVScreenId = null;
                }
                else if (step == TargetSearchSteps.ImageBase64)
                {
                    target.ImageBase64 = null;
                }
            }
        }

        public bool IsValid(TargetSearchSteps step)
        {
            if (!IsEnabled(step))
            {
                return false;
            }

            switch (step)
            {
                case TargetSearchSteps.Fuzzy:
                case TargetSearchSteps.FuzzySelector:
                case TargetSearchSteps.FuzzySearch:
                case TargetSearchSteps.FuzzyText:
                case TargetSearchSteps.FuzzySelectorMatch:
                case TargetSearchSteps.PrimaryFuzzyScope:
                case TargetSearchSteps.PrimaryFuzzyUix:
                    // Whitespace-only text counts as missing for every check in this switch.
                    return !string.IsNullOrWhiteSpace(FuzzyPartialSelector);
                case TargetSearchSteps.Native:
                case TargetSearchSteps.NativeText:
                case TargetSearchSteps.TextNative:
                case TargetSearchSteps.TextFindAll:
                    return !string.IsNullOrWhiteSpace(NativeText);
                case TargetSearchSteps.SemanticSearch:
                    // A null or empty array is invalid; the entries themselves are not checked.
                    return SemanticTexts?.Length > 0;
                case TargetSearchSteps.Selector:
                case TargetSearchSteps.FullSelector:
                case TargetSearchSteps.Full:
                case TargetSearchSteps.Partial:
                case TargetSearchSteps.PartialSelectorMatch:
                case TargetSearchSteps.Strict:
                case TargetSearchSteps.StrictSelector:
                case TargetSearchSteps.Exact:
                case TargetSearchSteps.Basic:
                case TargetSearchSteps.Scoped:
                case TargetSearchSteps.Primary:
                case TargetSearchSteps.Wildcard:
                    return !string.IsNullOrWhiteSpace(PartialSelector);
                default:
                    // Steps not listed need no data and are valid whenever enabled.
                    return true;
            }
        }

        public IEnumerable<TargetSearchSteps> GetValidSearchStepsEnumerable() => s_searchSteps.Where(IsValid);

        /// <summary>
        /// Uses the enum names, for example "Selector, NativeText".
        /// </summary>
        public string GetValidSearchSteps() => string.Join(", ", GetValidSearchStepsEnumerable());

        /// <summary>
        /// The number of search-step combinations: the product of valid, non-ignored step counts
        /// over the target and its anchors, starting from 1. Counts of 3 and 2 give 6, any zero
        /// makes the result 0, and a null set ignores nothing.
        /// </summary>
        public int GetSearchStepsKeyCount(ISet<TargetSearchSteps> ignoredSteps) =>
            this.GetTargetAndAnchors()
                .Select(t => t.GetValidSearchStepsEnumerable().Count(s => ignoredSteps?.Contains(s) != true))
                .Aggregate(1, (count, steps) => count * steps);

        /// <summary>
        /// A whitespace-only FriendlyName falls back to Text.
        /// </summary>
        public string GetDebugName() => !string.IsNullOrWhiteSpace(FriendlyName) ? FriendlyName : Text;

        /// <summary>
        /// Texts are joined with single spaces, so ["Save", "file"] gives "Save file".
        /// </summary>
        public string GetSemanticDescription() => SemanticTexts?.Length > 0 ? string.Join(" ", SemanticTexts) : GetDebugName();

        /// <summary>
        /// A copy whose arguments hold the same expressions and whose owner is not set.
        /// </summary>
        ITarget ITarget.DeepCopy() => DeepCopy();

        /// <summary>
        /// Always a plain Target with the same Guid. Anchors and subclass state are not part of
        /// CopyTo.
        /// </summary>
        public Target DeepCopy()
        {
            var copy = new Target();
            CopyTo(copy);
            return copy;
        }

        public virtual void DeepCopyTo(ITarget other)
        {
            // A non-Target ITarget is left untouched.
            if (other is Target target)
            {
                CopyTo(target);
            }
        }

        protected void CopyTo(Target copy)
        {
            copy.Id = Id;
            copy.Guid = Guid;
            copy.Text = Text;
            copy.FriendlyName = FriendlyName;
            copy.ElementType = ElementType;
            copy.TextMethod = TextMethod;
            copy.TargetType = TargetType;
            copy.SearchSteps = SearchSteps;
            copy.FuzzyAccuracy = FuzzyAccuracy;
            copy.FuzzyMatches = FuzzyMatches;
            copy.Accuracy = Accuracy;
            copy.DesignTimeRectangle = DesignTimeRectangle;
            copy.FullSelectorArgument = CopyArgument(FullSelectorArgument);
            copy.FuzzySelectorArgument = CopyArgument(FuzzySelectorArgument);
            copy.NativeTextArgument = CopyArgument(NativeTextArgument);
            copy.CvTextArgument = CopyArgument(CvTextArgument);
            copy.SemanticTextArgument = CopyArgument(SemanticTextArgument);
            // The backing field is copied, not the property, so an anchor's inherited scope is not
            // frozen into the copy.
            copy._scopeSelector = _scopeSelector;
            copy.PartialSelector = PartialSelector;
            copy.FuzzyPartialSelector = FuzzyPartialSelector;
            copy.NativeText = NativeText;
            copy.CvText = CvText;
            copy.CvType = CvType;
            copy.CvElementArea = CvElementArea;
            copy.CvTextArea = CvTextArea;
            copy.CVScreenId = CVScreenId;
            copy.ImageBase64 = ImageBase64;
            copy.SemanticElementType = SemanticElementType;
            // The array is cloned, so editing one target's texts leaves the other alone. The
            // rectangles are value types and are copied by assignment.
            copy.SemanticTexts = SemanticTexts?.ToArray();
        }

        protected static InArgument<T> CopyArgument<T>(InArgument<T> argument) =>
            argument?.Expression == null ? null : new InArgument<T>(argument.Expression);
    }
}
