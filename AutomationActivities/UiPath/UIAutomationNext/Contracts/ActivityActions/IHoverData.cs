using System;
using System.Collections.Generic;
using System.Drawing;
using UiPath.UIAutomationNext.Enums;

namespace UiPath.UIAutomationNext.Contracts.ActivityActions
{
    /// <summary>
    /// The mouse held over the element for a while, in milliseconds.
    /// </summary>
    internal interface IHoverData : IInputMethodActivityData
    {
        int Duration { get; set; }

        CursorMotionType CursorMotionType { get; set; }

        bool IsDPIScalingEnabled { get; set; }

        NPosition OffsetPosition { get; set; }

        float OffsetX { get; set; }

        float OffsetY { get; set; }
    }
}
