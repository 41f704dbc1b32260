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
    /// The wait for the page of the element to finish loading, for at most a while, in milliseconds.
    /// </summary>
    internal class WaitLoadCompletedData : ActivityData
    {
        public int MaxDuration { get; set; }
    }
}
