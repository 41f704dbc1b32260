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
    /// The text read from the element, in the way asked.
    /// </summary>
    internal class GetTextData : ActivityData
    {
        public GetTextMethod Method { get; set; }

        public NBrowserType BrowserType { get; set; }
    }
}
