using UiPath.UIAutomationNext.Activities;
using UiPath.UIAutomationNext.Enums;

namespace UiPath.UIAutomationNext.Models.ActivityActions
{
    /// <summary>
    /// Where on the element an action puts the mouse, and how the input is sent.
    /// </summary>
    internal class MousePositionData : ActivityData
    {
        public InputMethod InputMethod { get; set; }

        public NPosition OffsetPosition { get; set; }

        public float OffsetX { get; set; }

        public float OffsetY { get; set; }
    }
}
