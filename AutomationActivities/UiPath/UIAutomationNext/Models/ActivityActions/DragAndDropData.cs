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
    /// The element dragged onto a destination element, each at an offset from a point of it.
    /// </summary>
    internal class DragAndDropData : ActivityData
    {
        /// <summary>
        /// The drop target. NodeX from the base class is the element being dragged.
        /// </summary>
        public IUiNodeX DestinationNode { get; set; }

        public NMouseButton MouseButton { get; set; }

        public NKeyModifiers KeyModifiers { get; set; }

        public CursorMotionType CursorMotionType { get; set; }

        public int DelayAfter { get; set; }

        public int DelayBetweenActions { get; set; }

        public bool IsSourceHoverEnabled { get; set; }

        /// <summary>
        /// Source and destination each take their own position and offsets, so zero offsets put
        /// both ends on their points.
        /// </summary>
        public NPosition SourceOffsetPosition { get; set; }

        public float SourceOffsetX { get; set; }

        public float SourceOffsetY { get; set; }

        public NPosition DestinationOffsetPosition { get; set; }

        public float DestinationOffsetX { get; set; }

        public float DestinationOffsetY { get; set; }
    }
}
