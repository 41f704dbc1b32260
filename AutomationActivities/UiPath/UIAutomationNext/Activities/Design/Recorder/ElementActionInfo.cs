/*
 * Carries what a recorded action did on an element. The mouse button and click mode come from the
 * constructor, and the position and modifier keys are set later. Only ClickMode is read-only.
 */
using UiPath.Shared.Recorder.Design.Contracts;
using UiPath.Shared.Recorder.Enums;
using UiPath.UIAutomationNext.Enums;

namespace UiPath.UIAutomationNext.Activities.Design.Recorder
{
    internal class ElementActionInfo : IElementActionInfo
    {
        public ElementActionInfo(MouseButton? mouseButton, ClickMode? clickMode)
        {
            MouseButton = mouseButton;
            ClickMode = clickMode;
        }

        public MouseButton? MouseButton { get; set; }

        public System.Drawing.Point? MousePosition { get; set; }

        public ClickMode? ClickMode { get; }

        public ModifierKeys ModifierKeys { get; set; }
    }
}
