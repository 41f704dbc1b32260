namespace UiPath.UIAutomationNext.Activities
{
    public enum NSAPTableCellScopeRowType
    {
        NSAPTableCellScope_Index,
        NSAPTableCellScope_Selector,
        /// <summary>
        /// Index and FullSelector are aliases sharing the values 0 and 1; Selected is 2.
        /// </summary>
        Index = NSAPTableCellScope_Index,
        FullSelector = NSAPTableCellScope_Selector,
        Selected,
    }
}
