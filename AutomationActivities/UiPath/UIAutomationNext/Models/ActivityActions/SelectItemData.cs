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
    /// An item chosen in a list, combo box or drop-down.
    /// </summary>
    internal class SelectItemData : ActivityData, ISelectItemData
    {
        public string Item { get; set; }

        public bool AlterIfDisabled { get; set; }
    }
}
