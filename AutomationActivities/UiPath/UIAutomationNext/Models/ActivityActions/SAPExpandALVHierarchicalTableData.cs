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
    /// The rows of an SAP hierarchical list (ALV) table expanded.
    /// </summary>
    internal class SAPExpandALVHierarchicalTableData : ActivityData
    {
        /// <summary>The column whose cell gets the focus in the expanded row.</summary>
        public string FocusedColumn { get; set; }

        /// <summary>The column that picks the row on each level, level 0 first.</summary>
        public string[] ConditionColumns { get; set; }

        /// <summary>The value each condition column must hold, at the same index.</summary>
        public string[] ConditionValues { get; set; }
    }
}
