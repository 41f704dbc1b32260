using System;
using System.Collections.Generic;
using System.Drawing;
using UiPath.UIAutomationNext.Activities;
using UiPath.UIAutomationNext.Contracts;
using UiPath.UIAutomationNext.Contracts.ActivityActions;
using UiPath.UIAutomationNext.Enums;
using UiPath.UIAutomationNext.Models.CV;

namespace UiPath.UIAutomationNext.Models.ActivityActions
{
    /// <summary>
    /// The element outlined on the screen in a colour for a while, in milliseconds.
    /// </summary>
    internal class HighlightData : ActivityData, IHighlightData
    {
        public Color Color { get; set; }

        public int Duration { get; set; }
    }
}
