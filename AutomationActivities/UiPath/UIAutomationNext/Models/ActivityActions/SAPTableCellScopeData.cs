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
    /// A cell of an SAP table found by its column and its row, by selector or index.
    /// </summary>
    internal class SAPTableCellScopeData : ActivityData
    {
        public string Column { get; set; }

        public string RowSelector { get; set; }

        public uint RowIndex { get; set; }

        public NSAPTableCellScopeRowType RowType { get; set; }
    }
}
