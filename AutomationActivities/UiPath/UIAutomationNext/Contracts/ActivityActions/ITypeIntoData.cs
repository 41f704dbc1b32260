using System;
using System.Collections.Generic;
using System.Drawing;
using UiPath.UIAutomationNext.Enums;

namespace UiPath.UIAutomationNext.Contracts.ActivityActions
{
    /// <summary>
    /// Text typed into the element, after an optional click and emptying of the field.
    /// </summary>
    internal interface ITypeIntoData : IInputMethodActivityData
    {
        string Text { get; set; }

        /// <summary>
        /// The text goes into a password field.
        /// </summary>
        bool IsPassword { get; set; }

        /// <summary>
        /// The text came from a secure string.
        /// </summary>
        bool IsSecureText { get; set; }

        NClickMode ClickBeforeMode { get; set; }

        NEmptyFieldMode EmptyFieldMode { get; set; }

        CursorMotionType CursorMotionType { get; set; }

        bool ActivateBefore { get; set; }

        bool AlterIfDisabled { get; set; }

        int DelayBetweenKeys { get; set; }

        int DelayAfter { get; set; }

        IntPtr[] WindowsToIgnore { get; set; }

        bool IsDPIScalingEnabled { get; set; }

        NPosition OffsetPosition { get; set; }

        float OffsetX { get; set; }

        float OffsetY { get; set; }
    }
}
