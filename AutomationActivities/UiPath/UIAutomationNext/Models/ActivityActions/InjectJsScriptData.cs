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
    /// A script run in the web page of the element, with an input parameter.
    /// </summary>
    internal class InjectJsScriptData : ActivityData
    {
        public string Script { get; set; }

        public string InputParameter { get; set; }

        public NExecutionWorld ExecutionWorld { get; set; }
    }
}
