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
    /// A click on the element, at an offset from a point of it.
    /// </summary>
    internal class ClickData : ActivityData, IClickData
    {
        public InputMethod InputMethod { get; set; }

        public NMouseButton MouseButton { get; set; }

        public NClickType ClickType { get; set; }

        public NKeyModifiers KeyModifiers { get; set; }

        public CursorMotionType CursorMotionType { get; set; }

        public bool AlterIfDisabled { get; set; }

        /// <summary>
        /// Left at 0 unless the activity sets it; the value is in milliseconds.
        /// </summary>
        public int ScrollTimeoutMs { get; set; }

        public bool IsDPIScalingEnabled { get; set; }

        public NPosition OffsetPosition { get; set; }

        /// <summary>
        /// Offsets are floats measured from OffsetPosition; both at 0 leave the click on that point
        /// itself.
        /// </summary>
        public float OffsetX { get; set; }

        public float OffsetY { get; set; }
    }
}
