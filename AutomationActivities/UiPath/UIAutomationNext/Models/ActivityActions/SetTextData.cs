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
    /// The text of the element set at once.
    /// </summary>
    internal class SetTextData : ActivityData
    {
        /// <summary>
        /// The whole text for the element, set in one step rather than typed.
        /// </summary>
        public string Text { get; set; }

        /// <summary>
        /// Set when the text should be set even though the element is disabled.
        /// </summary>
        public bool AlterIfDisabled { get; set; }
    }
}
