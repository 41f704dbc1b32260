using System.Activities.Presentation.Model;
using UiPath.Shared.Recorder.Design.Contracts;
using UiPath.Shared.Recorder.Main.Contracts;
using UiPath.UIAutomationNext.Contracts;

namespace UiPath.UIAutomationNext.Activities.Design.Recorder.Steps
{
    /// <summary>
    /// What a recorder step is built from: the element picked (its target and node), the point
    /// clicked on it, where its activity goes and the services it works with.
    /// </summary>
    internal class RecorderStepParameters
    {
        public IElementInfo ElementInfo { get; init; }

        public IPointData PointData { get; init; }

        public ModelItemCollection InsertionContainer { get; init; }

        public IStudioService StudioService { get; init; }

        public ISelectorService SelectorService { get; init; }

        public IDriverService DriverService { get; init; }

        /// <summary>
        /// Set where steps are made without a window to show them in; the step still makes its
        /// activity.
        /// </summary>
        public bool DisableControlCreation { get; init; }
    }
}
