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
    /// The mouse wheel turned over the element.
    /// </summary>
    internal class MouseScrollData : ActivityData, IMouseScrollData
    {
        /// <summary>
        /// These fields copy those of MousePositionData rather than derive from it, so changes
        /// there do not reach this class.
        /// </summary>
        public InputMethod InputMethod { get; set; }

        public NScrollDirection Direction { get; set; }

        public int MovementUnits { get; set; }

        public int ScrollSpeed { get; set; }

        public NKeyModifiers KeyModifiers { get; set; }

        public CursorMotionType CursorMotionType { get; set; }

        public bool IsDPIScalingEnabled { get; set; }

        public NPosition OffsetPosition { get; set; }

        /// <summary>
        /// Zero offsets keep the wheel over the OffsetPosition point.
        /// </summary>
        public float OffsetX { get; set; }

        public float OffsetY { get; set; }
    }
}
