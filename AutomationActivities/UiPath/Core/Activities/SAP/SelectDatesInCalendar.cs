using System.Activities;
using System;

namespace UiPath.Core.Activities.SAP
{
    /// <summary>
    /// Selects dates in a SAP calendar.
    /// </summary>
    public class SelectDatesInCalendar : TargetAsyncActivity
    {
        /// <summary>
        /// SelectType picks which of the date inputs below describe the dates to select.
        /// </summary>
        public InArgument<DateSelectionType> SelectType { get; set; }
        public InArgument<DateTime> Date { get; set; }
        public InArgument<DateTime> StartDate { get; set; }
        public InArgument<DateTime> EndDate { get; set; }
        public InArgument<int> Year { get; set; }
        public InArgument<int> Week { get; set; }
        public InArgument<bool> ContinueOnError { get; set; }
    }
}
