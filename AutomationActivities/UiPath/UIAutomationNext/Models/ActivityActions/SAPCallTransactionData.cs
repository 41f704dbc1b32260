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
    /// A transaction started in an SAP session by its code.
    /// </summary>
    internal class SAPCallTransactionData : ActivityData
    {
        public string Transaction { get; set; }

        public string Prefix { get; set; }
    }
}
