using System;
using System.Collections.Generic;
using System.Linq;
using UiPath.UIAutomationNext.Activities;
using UiPath.UIAutomationNext.Contracts;
using UiPath.UIAutomationNext.Enums;

namespace AutomationActivities.Tests.AutomationCore
{
    /// <summary>
    /// A target with its anchors, searched by its partial selector. The activities' own target
    /// holds workflow arguments, which Mono can't load.
    /// </summary>
    internal class TestTarget : ITarget
    {
        /// <summary>
        /// Anchors are kept in the order they are added.
        /// </summary>
        private readonly List<ITarget> _anchors = new List<ITarget>();

        public TestTarget(string id, string partialSelector, TargetSearchSteps searchSteps = TargetSearchSteps.Selector)
        {
            Id = id;
            PartialSelector = partialSelector;
            SearchSteps = searchSteps;
            Text = id;
            FriendlyName = id;
        }

        public string Id { get; }

        public Guid Guid { get; } = Guid.NewGuid();

        public string Text { get; set; }

        public string FriendlyName { get; set; }

        public GetTextMethod TextMethod { get; set; }

        public UIElementType ElementType => default;

        public TargetType TargetType { get; set; } = TargetType.SelectorBased;

        public TargetSearchSteps SearchSteps { get; set; }

        public string ScopeSelector => null;

        public string CvText { get; set; }

        public UIVisionCategoryType CvType { get; set; }

        public System.Drawing.Rectangle? CvElementArea { get; set; }

        public System.Drawing.Rectangle? CvTextArea { get; set; }

        public string CVScreenId { get; set; }

        public string ImageBase64 { get; set; }

        public NSemanticElementType SemanticElementType { get; set; }

        /// <summary>
        /// Like Disable, this only clears the step's flag.
        /// </summary>
        public void CleanSearchStep(TargetSearchSteps step) => SearchSteps &= ~step;

        public string PartialSelector { get; set; }

        public string FuzzyPartialSelector { get; set; }

        /// <summary>
        /// With no scope selector, the full selector is the partial one.
        /// </summary>
        public string FullSelector => PartialSelector;

        public string FuzzySelector => FuzzyPartialSelector;

        public string NativeText { get; set; }

        public double FuzzyAccuracy { get; set; }

        public double Accuracy => 0;

        public System.Drawing.Rectangle DesignTimeRectangle { get; set; }

        public ITargetAnchorable OwnerTarget { get; set; }

        /// <summary>
        /// Returns this so that anchors can be chained.
        /// </summary>
        public TestTarget WithAnchor(TestTarget anchor)
        {
            _anchors.Add(anchor);
            return this;
        }

        public IEnumerable<ITarget> GetAnchors() => _anchors;

        public bool HasAnchors() => _anchors.Count > 0;

        public bool IsAnchor() => false;

        /// <summary>
        /// None is never enabled, whatever flags are set.
        /// </summary>
        public bool IsEnabled(TargetSearchSteps step) => step != TargetSearchSteps.None && SearchSteps.HasFlag(step);

        public void Enable(TargetSearchSteps step) => SearchSteps |= step;

        public void Disable(TargetSearchSteps step) => SearchSteps &= ~step;

        public ITarget DeepCopy() => throw new NotSupportedException();

        public void DeepCopyTo(ITarget other) => throw new NotSupportedException();

        /// <summary>
        /// The Selector step also needs a non-blank partial selector. Other steps only need to be
        /// enabled.
        /// </summary>
        public bool IsValid(TargetSearchSteps step) => IsEnabled(step) && (step != TargetSearchSteps.Selector || !string.IsNullOrWhiteSpace(PartialSelector));

        /// <summary>
        /// Enum.GetValues lists the steps in ascending value order.
        /// </summary>
        public IEnumerable<TargetSearchSteps> GetValidSearchStepsEnumerable() =>
            ((TargetSearchSteps[])Enum.GetValues(typeof(TargetSearchSteps))).Where(IsValid);

        public string GetValidSearchSteps() => string.Join(", ", GetValidSearchStepsEnumerable());

        /// <summary>
        /// The count is a product over GetTargetAndAnchors of each one's valid steps that are not
        /// ignored. For example, Selector and Image on the target plus Selector on an anchor gives
        /// 2 x 1 = 2. Any member with no steps makes the count 0, and a null set ignores nothing.
        /// </summary>
        public int GetSearchStepsKeyCount(ISet<TargetSearchSteps> ignoredSteps) =>
            this.GetTargetAndAnchors().Aggregate(1, (count, t) => count * t.GetValidSearchStepsEnumerable().Count(s => ignoredSteps?.Contains(s) != true));

        public string GetDebugName() => Id;

        public string GetSemanticDescription() => Id;
    }
}
