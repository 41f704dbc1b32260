using System.Activities;
using System.Drawing;
using UiPath.UIAutomationNext.Contracts;
using UiPath.UIAutomationNext.Enums;

namespace UiPath.UIAutomationNext.Activities
{
    /// <summary>
    /// A target with its anchors and what the search of the whole needs: the window's selector, how
    /// ready and visible the element must be, and what the designer recorded of it.
    /// </summary>
    public interface ITargetAnchorable : IArgumentTarget
    {
        InArgument<string> ScopeSelectorArgument { get; set; }

        InArgument<NWaitForReady> WaitForReadyArgument { get; }

        new string ScopeSelector { get; set; }

        NWaitForReady WaitForReady { get; set; }

        NElementVisibility Visibility { get; set; }

        bool IsResponsive { get; set; }

        /// <summary>The scale factor of the screen the target was indicated on.</summary>
        float DesignTimeScaleFactor { get; set; }

        /// <summary>The anchors that are set, in order.</summary>
        IList<Target> Anchors { get; }

        int FuzzyMatches { get; }

        SelectorStrategy SelectionStrategy { get; }

        NTargetVersion Version { get; }

        string BrowserURL { get; set; }

        string InformativeScreenshot { get; set; }

        /// <summary>The hash of the object repository content the target was copied from.</summary>
        string ContentHash { get; set; }

        /// <summary>
        /// Where on the element the action happens.
        /// </summary>
        PointOffset PointOffset { get; set; }

        /// <summary>
        /// The position of the anchor among the anchors, or -1.
        /// </summary>
        int GetAnchorIndex(ITarget anchor);

        /// <summary>The number of anchors that are set.</summary>
        int AnchorCount { get; }

        TargetAnchorable DeepCopy();

        void DeepCopyTo(TargetAnchorable copy);

        /// <summary>
        /// Makes the name the target is shown with in the designer the given one.
        /// </summary>
        void EnforceFriendlyName(string friendlyName);

        /// <summary>
        /// Keeps, for the telemetry of the target, the scale and the id of the image that computer
        /// vision analysed when the target was indicated.
        /// </summary>
        void SetCvImageTelemetry(double scale, string imageId);

        /// <summary>
        /// The target is searched semantically, by its texts, rather than by selectors.
        /// </summary>
        bool UsesSemantic();
    }
}
