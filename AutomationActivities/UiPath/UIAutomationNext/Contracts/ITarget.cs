using System;
using System.Collections.Generic;
using UiPath.UIAutomationNext.Activities;
using UiPath.UIAutomationNext.Enums;

namespace UiPath.UIAutomationNext.Contracts
{
    /// <summary>
    /// A UI element to find: a target or one of its anchors, with the search steps that may find
    /// it and what each step searches by. The selectors are the values resolved for this run.
    /// </summary>
    public interface ITarget
    {
        string Id { get; }

        Guid Guid { get; }

        string Text { get; set; }

        string FriendlyName { get; set; }

        GetTextMethod TextMethod { get; set; }

        UIElementType ElementType { get; }

        TargetType TargetType { get; set; }

        TargetSearchSteps SearchSteps { get; set; }

        /// <summary>
        /// The selector of the window that holds the target; anchors share their owner's.
        /// </summary>
        string ScopeSelector { get; }

        string PartialSelector { get; set; }

        string FuzzyPartialSelector { get; set; }

        string FullSelector { get; }

        string FuzzySelector { get; }

        string NativeText { get; set; }

        /// <summary>
        /// The text that computer vision reads on the target.
        /// </summary>
        string CvText { get; set; }

        /// <summary>
        /// What computer vision took the target for.
        /// </summary>
        UIVisionCategoryType CvType { get; set; }

        /// <summary>
        /// Where computer vision found the element and its text, on the screen it was indicated on.
        /// </summary>
        System.Drawing.Rectangle? CvElementArea { get; set; }

        System.Drawing.Rectangle? CvTextArea { get; set; }

        /// <summary>
        /// The image of the screen that computer vision analysed, by its id.
        /// </summary>
        string CVScreenId { get; set; }

        /// <summary>
        /// The image of the element as indicated, in base64, for a search by image.
        /// </summary>
        string ImageBase64 { get; set; }

        NSemanticElementType SemanticElementType { get; set; }

        /// <summary>
        /// Turns a search step off and drops what it found before, on the target and its anchors.
        /// </summary>
        void CleanSearchStep(TargetSearchSteps step);

        double FuzzyAccuracy { get; set; }

        /// <summary>
        /// The accuracy of an image search.
        /// </summary>
        double Accuracy { get; }

        /// <summary>
        /// Where the target was on the screen when it was indicated; empty when it is not known.
        /// </summary>
        System.Drawing.Rectangle DesignTimeRectangle { get; set; }

        /// <summary>
        /// The target that owns this one: itself for a target, the target for an anchor.
        /// </summary>
        ITargetAnchorable OwnerTarget { get; set; }

        IEnumerable<ITarget> GetAnchors();

        bool HasAnchors();

        bool IsAnchor();

        /// <summary>A copy of the target, its anchors and its arguments, that shares nothing with it.</summary>
        ITarget DeepCopy();

        /// <summary>Copies the target, its anchors and its arguments over the other one.</summary>
        void DeepCopyTo(ITarget other);

        void Disable(TargetSearchSteps step);

        bool IsEnabled(TargetSearchSteps step);

        void Enable(TargetSearchSteps step);

        /// <summary>
        /// The step is enabled and the target holds what the step searches by.
        /// </summary>
        bool IsValid(TargetSearchSteps step);

        IEnumerable<TargetSearchSteps> GetValidSearchStepsEnumerable();

        /// <summary>
        /// The valid search steps as text, comma separated; empty when there is none.
        /// </summary>
        string GetValidSearchSteps();

        /// <summary>
        /// How many combinations of one valid step per target and anchor there are, leaving out the given steps.
        /// </summary>
        int GetSearchStepsKeyCount(ISet<TargetSearchSteps> ignoredSteps);

        string GetDebugName();

        string GetSemanticDescription();
    }
}
