/*
 * Extract-data activity that gathers results into a DataTable passed in through an in/out
 * argument, or into a new table when none is supplied; the constructor turns on AppendResults.
 * After execution, a DataTable result is written back to that argument.
 */
using System.Activities;
using System.ComponentModel;
using System.Data;
using UiPath.UIAutomationNext.Attributes;
using UiPath.UIAutomationNext.Contracts;
using UiPath.UIAutomationNext.Extensions;
using UiPath.UIAutomationNext.Activities.Attributes;
using Resources = UiPath.UIAutomationNext.Properties.UiPath_UIAutomationNext;

namespace UiPath.UIAutomationNext.Activities
{
    [ActivityType(SelectionActivityType.ExtractData)]
    public class NExtractData : NExtractDataBase
    {
        public NExtractData() : this(null)
        {
        }

        internal NExtractData(IServiceResolver serviceResolver): base(serviceResolver)
        {
            AppendResults = true;
        }

        /// <summary>
        ///     The data structure in which to add extracted data (for example a cell within a table).
        /// </summary>
        [LocalizedCategory(nameof(Resources.CategoryOptions))]
        [LocalizedDisplayName(nameof(Resources.PropertyDataTable))]
        [LocalizedDescription(nameof(Resources.ExtractDataVariableToolTip))]
        [DefaultValue(null)]
        public InOutArgument<DataTable> DataTable { get; set; }

        internal override DataTable GetDataTable(IActivityContextWrapper context)
        {
            // Falls back to a new empty table when the argument is unbound or holds null.
            return DataTable?.Get<DataTable>(context) ?? new DataTable();
        }

        internal override void OnEndExecute(ActivityContext context, ActivityResult result)
        {
            base.OnEndExecute(context, result);

            // Base handling runs first; a result of any other type leaves the DataTable argument
            // unchanged.
            if (result is ActivityResult<DataTable> dataTableResult)
            {
                DataTable?.Set(context, dataTableResult.Value);
            }
        }
    }
}
