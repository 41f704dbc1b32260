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
    /// An SAP system connection opened from SAP Logon, tried again a number of times, the delay between tries in milliseconds.
    /// </summary>
    internal class SAPLogonData : ActivityData
    {
        public int Retries { get; set; }

        public int DelayBetweenRetries { get; set; }

        /// <summary>The SAP Logon program.</summary>
        public string SAPLogonPath { get; set; }

        /// <summary>The connection of SAP Logon to open.</summary>
        public string ConnectionName { get; set; }
    }
}
