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
    /// A check box or radio button set as the action asks.
    /// </summary>
    internal class CheckData : ActivityData
    {
        public NCheckType CheckType { get; set; }

        public bool AlterIfDisabled { get; set; }

        public CvFlagType CVCheckFlag { get; set; }
    }
}
