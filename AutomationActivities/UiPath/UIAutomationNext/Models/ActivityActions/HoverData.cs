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
    /// The mouse held over the element for a while, in milliseconds.
    /// </summary>
    internal class HoverData : ActivityData, IHoverData
    {
        public InputMethod InputMethod { get; set; }

        /// <summary>
        /// How long the mouse stays, in milliseconds; 0 unless set.
        /// </summary>
        public int Duration { get; set; }

        public CursorMotionType CursorMotionType { get; set; }

        public bool IsDPIScalingEnabled { get; set; }

        public NPosition OffsetPosition { get; set; }

        /// <summary>
        /// Offsets count from OffsetPosition; both at 0 hover over that point itself.
        /// </summary>
        public float OffsetX { get; set; }

        public float OffsetY { get; set; }
    }
}
