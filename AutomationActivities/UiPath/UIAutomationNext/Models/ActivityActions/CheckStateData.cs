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
    /// The wait for an element to appear or disappear, and whether it did.
    /// </summary>
    internal class CheckStateData : ActivityData
    {
        public NCheckStateMode Mode { get; set; }

        public bool CheckVisibility { get; set; }

        public bool Appeared { get; set; }
    }
}
