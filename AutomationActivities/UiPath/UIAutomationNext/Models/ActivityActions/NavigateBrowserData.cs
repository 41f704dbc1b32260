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
    /// A browser tab sent back, forward, home, reloaded or closed.
    /// </summary>
    internal class NavigateBrowserData : ActivityData
    {
        public NNavigateBrowserAction Action { get; set; }

        public NBrowserType BrowserType { get; set; }
    }
}
