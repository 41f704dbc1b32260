namespace UiPath.Core.Activities.SAP
{
    /// <summary>
    /// What is selected in a SAP calendar: one date, a range of dates or a week of a year.
    /// </summary>
    public enum DateSelectionType
    {
        Date,
        DateRange,
        Week,
    }
}
