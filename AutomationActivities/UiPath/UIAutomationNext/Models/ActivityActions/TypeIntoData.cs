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
    /// Text typed into the element, after an optional click and emptying of the field.
    /// </summary>
    internal class TypeIntoData : ActivityData, ITypeIntoData
    {
        public InputMethod InputMethod { get; set; }

        public string Text { get; set; }

        /// <summary>
        /// IsPassword and IsSecureText are separate flags for text that should stay hidden.
        /// </summary>
        public bool IsPassword { get; set; }

        public bool IsSecureText { get; set; }

        /// <summary>
        /// Clicking and emptying the field both happen before any key is typed.
        /// </summary>
        public NClickMode ClickBeforeMode { get; set; }

        public NEmptyFieldMode EmptyFieldMode { get; set; }

        public CursorMotionType CursorMotionType { get; set; }

        public bool ActivateBefore { get; set; }

        public bool AlterIfDisabled { get; set; }

        /// <summary>
        /// Waits between keys and after typing; their units are not set here.
        /// </summary>
        public int DelayBetweenKeys { get; set; }

        public int DelayAfter { get; set; }

        /// <summary>
        /// Handles of windows to leave out; null leaves none out here.
        /// </summary>
        public IntPtr[] WindowsToIgnore { get; set; }

        public bool IsDPIScalingEnabled { get; set; }

        /// <summary>
        /// OffsetX and OffsetY shift the point away from the position that OffsetPosition names.
        /// </summary>
        public NPosition OffsetPosition { get; set; }

        public float OffsetX { get; set; }

        public float OffsetY { get; set; }
    }
}
