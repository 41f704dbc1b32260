/*
 * Mutable property bag for an element-indication request. It holds the target app, an anchorable
 * target, a SetItems flag, separate search steps for target and anchor, and a BusyStatusUpdate
 * callback that is a field rather than a property.
 */
using System;

using UiPath.UIAutomationNext.Contracts;
using UiPath.UIAutomationNext.Enums;

namespace UiPath.UIAutomationNext.Activities.Design.Models
{
    internal class IndicateElementRequest
    {
        public ITargetApp              TargetApp         { get; set; }
        public ITargetAnchorable       Target            { get; set; }
        public bool                    SetItems          { get; set; }
        public TargetSearchSteps       TargetSearchSteps   { get; set; }
        public TargetSearchSteps       AnchorSearchSteps   { get; set; }

        public Action<BusyStatusEventArgs> BusyStatusUpdate;
    }
}
