using System;
using System.Collections.Generic;
using System.Drawing;
using UiPath.UIAutomationNext.Enums;

namespace UiPath.UIAutomationNext.Contracts.ActivityActions
{
    /// <summary>
    /// An item chosen in a list, combo box or drop-down.
    /// </summary>
    internal interface ISelectItemData : IActivityData
    {
        string Item { get; set; }

        bool AlterIfDisabled { get; set; }
    }
}
