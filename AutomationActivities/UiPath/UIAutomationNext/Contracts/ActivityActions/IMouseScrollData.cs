using System;
using System.Collections.Generic;
using System.Drawing;
using UiPath.UIAutomationNext.Enums;

namespace UiPath.UIAutomationNext.Contracts.ActivityActions
{
    /// <summary>
    /// The mouse wheel turned over the element.
    /// </summary>
    internal interface IMouseScrollData : IInputMethodActivityData
    {
        NScrollDirection Direction { get; set; }

        /// <summary>
        /// MovementUnits and ScrollSpeed are plain ints; nothing in this contract rules out zero or
        /// negative values.
        /// </summary>
        int MovementUnits { get; set; }

        int ScrollSpeed { get; set; }

        NKeyModifiers KeyModifiers { get; set; }

        CursorMotionType CursorMotionType { get; set; }

        bool IsDPIScalingEnabled { get; set; }

        NPosition OffsetPosition { get; set; }

        float OffsetX { get; set; }

        float OffsetY { get; set; }
    }
}
