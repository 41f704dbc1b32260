using System;
using System.Collections.Generic;
using System.Drawing;
using UiPath.UIAutomationNext.Enums;

namespace UiPath.UIAutomationNext.Contracts.ActivityActions
{
    /// <summary>
    /// A click on the element, at an offset from a point of it.
    /// </summary>
    internal interface IClickData : IInputMethodActivityData
    {
        NMouseButton MouseButton { get; set; }

        NClickType ClickType { get; set; }

        NKeyModifiers KeyModifiers { get; set; }

        CursorMotionType CursorMotionType { get; set; }

        bool AlterIfDisabled { get; set; }

        int ScrollTimeoutMs { get; set; }

        bool IsDPIScalingEnabled { get; set; }

        NPosition OffsetPosition { get; set; }

        float OffsetX { get; set; }

        float OffsetY { get; set; }
    }
}
