/*
 * Extraction activity that returns its result as a typed data table T. GetDataTable builds a new
 * T, copies in the rows and columns of InputDataTable when it is bound and non-null, and then
 * turns AppendResults on. OnEndExecute copies a DataTable result into ExtractedData.
 */
using System.Activities;
using System.ComponentModel;
using System.Data;
using UiPath.UIAutomationNext.Activities.Attributes;
using UiPath.UIAutomationNext.Attributes;
using UiPath.UIAutomationNext.Contracts;
using UiPath.UIAutomationNext.Enums;
using Resources = UiPath.UIAutomationNext.Properties.UiPath_UIAutomationNext;

namespace UiPath.UIAutomationNext.Activities;

[ActivityType(SelectionActivityType.DataTable)]
public class NExtractDataGeneric<T> : NExtractDataBase where T : DataTable, new()
{
    #region Constructors

    public NExtractDataGeneric()
        : this(null)
    {
    }

    internal NExtractDataGeneric(IServiceResolver serviceResolver)
        : base(serviceResolver)
    {
    }

    #endregion Constructors

    #region Properties

    /// <summary>
    /// Hidden from the property grid, because GetDataTable sets it to true whenever a non-null
    /// input table is supplied.
    /// </summary>
    [DefaultValue(false)]
    [Browsable(false)]
    public override bool AppendResults
    {
        get => base.AppendResults;
        set => base.AppendResults = value;
    }

    [LocalizedCategory(nameof(Resources.CategoryOptions))]
    [LocalizedDisplayName(nameof(Resources.PropertyInputDataTable))]
    [LocalizedDescription(nameof(Resources.ExtractInputDataVariableToolTip))]
    [DefaultValue(null)]
    public InArgument<System.Data.DataTable> InputDataTable { get; set; }

    [LocalizedCategory(nameof(Resources.CategoryOptions))]
    [LocalizedDisplayName(nameof(Resources.PropertyDataTable))]
    [LocalizedDescription(nameof(Resources.ExtractDataVariableToolTip))]
    [DefaultValue(null)]
    public OutArgument<T> ExtractedData { get; set; }

    #endregion Properties

    #region Methods

    internal override void OnEndExecute(ActivityContext context, ActivityResult result)
    {
        base.OnEndExecute(context, result);
        // Only an ActivityResult<DataTable> is written out, and the Set is skipped when
        // ExtractedData is unbound.
        if (result is ActivityResult<System.Data.DataTable> output) ((Argument)ExtractedData)?.Set(context, output.Value);
    }

    internal override System.Data.DataTable GetDataTable(IActivityContextWrapper context)
    {
        var dataTable = new T();
        if (InputDataTable != null)
        {
            var input = context.Get(InputDataTable);
            if (input != null)
            {
                // MissingSchemaAction.Add copies the input's columns into the empty new table
                // along with its rows.
                dataTable.Merge(input, true, MissingSchemaAction.Add);
                AppendResults = true;
            }
        }

        return dataTable;
    }

    #endregion Methods
}
