using System;
using System.Collections.Generic;
using System.Drawing;
using UiPath.UIAutomationNext.Enums;

namespace UiPath.UIAutomationNext.Contracts.ActivityActions
{
    /// <summary>
    /// The element outlined on the screen in a colour for a while, in milliseconds.
    /// </summary>
    internal interface IHighlightData : IActivityData
    {
        Color Color { get; set; }

        int Duration { get; set; }
    }
}
