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
    /// A log on to an SAP system from its logon screen.
    /// </summary>
    internal class SAPLoginData : ActivityData
    {
        public string Username { get; set; }

        public string Password { get; set; }

        public string Client { get; set; }

        public string Language { get; set; }

        public NMultiLogonOption Option { get; set; }
    }
}
