namespace UiPath.UIAutomationCore.Contracts
{
    /// <summary>
    /// What a scope hands its child activities as the element to work in.
    /// </summary>
    public enum ActivityScopeType
    {
        /// <summary>An element found by a selector.</summary>
        Selector,

        /// <summary>An element given as an element.</summary>
        Element,

        /// <summary>A window.</summary>
        Window,

        /// <summary>The whole machine: the desktop.</summary>
        Computer,

        /// <summary>A cell of an SAP table.</summary>
        SAPTableCell,
    }
}
