/*
 * Expands an SAP ALV hierarchical table by matching conditions. A focused column is always given,
 * a level-0 column/value pair is always given, and a level-1 pair is added only when SelectLevel1
 * is true. CacheMetadata enforces the same rule at design time. ExecuteAsync builds matching
 * column and value arrays and reports the start. It then searches the target and passes its node
 * and timeout to the action service. The activity result holds the value the service returns, not
 * data.NodeX. AllColumns is not read anywhere in this class.
 */
using System.Activities;
using System.ComponentModel;
using UiPath.UIAutomationNext.Activities.Attributes;
using UiPath.UIAutomationNext.Attributes;
using UiPath.UIAutomationNext.Contracts;
using UiPath.UIAutomationNext.Enums;
using UiPath.UIAutomationNext.Extensions;
using UiPath.UIAutomationNext.Models.ActivityActions;
using UiPath.Shared.Activities;
using Resources = UiPath.UIAutomationNext.Properties.UiPath_UIAutomationNext;

namespace UiPath.UIAutomationNext.Activities;

[ActivityType(SelectionActivityType.SAPExpandALVHierarchicalTable)]
[LocalizedActivityCategory]
[LocalizedDisplayName(nameof(Resources.AcitivityNameSAPExpandALVHierarchicalTable))]
[LocalizedDescription(nameof(Resources.ActivityDescriptionSAPExpandALVHierarchicalTable))]
public class NSAPExpandALVHierarchicalTable : TargetBase
{
    public NSAPExpandALVHierarchicalTable() : this(null)
    {
    }

    internal NSAPExpandALVHierarchicalTable(IServiceResolver serviceResolver) : base(serviceResolver)
    {
    }

    /// <summary>
    /// Gets or sets the focused column.
    /// </summary>
    [LocalizedCategory(nameof(Resources.CategoryInput))]
    [LocalizedDisplayName(nameof(Resources.PropertyFocusedColumn))]
    [LocalizedDescription(nameof(Resources.PropertyFocusedColumnDescription))]
    [DefaultValue(null)]
    public InArgument<string> FocusedColumn { get; set; }

    /// <summary>
    /// Gets or sets the column name.
    /// </summary>
    [LocalizedCategory(nameof(Resources.CategoryInput))]
    [LocalizedDisplayName(nameof(Resources.PropertyHeaderColumn))]
    [LocalizedDescription(nameof(Resources.PropertyHeaderColumnDescription))]
    [DefaultValue(null)]
    public InArgument<string> ColumnNameLevel0 { get; set; }

    /// <summary>
    /// Gets or sets the column name.
    /// </summary>
    [LocalizedCategory(nameof(Resources.CategoryInput))]
    [LocalizedDisplayName(nameof(Resources.PropertyPositionColumn))]
    [LocalizedDescription(nameof(Resources.PropertyPositionColumnDescription))]
    [DefaultValue(null)]
    public InArgument<string> ColumnNameLevel1 { get; set; }

    /// <summary>
    /// Gets or sets the searched value.
    /// </summary>
    [LocalizedCategory(nameof(Resources.CategoryInput))]
    [LocalizedDisplayName(nameof(Resources.PropertyHeaderValue))]
    [LocalizedDescription(nameof(Resources.PropertyHeaderValueDescription))]
    [DefaultValue(null)]
    public InArgument<string> ColumnValueLevel0 { get; set; }

    /// <summary>
    /// Gets or sets the searched value.
    /// </summary>
    [LocalizedCategory(nameof(Resources.CategoryInput))]
    [LocalizedDisplayName(nameof(Resources.PropertyPositionValue))]
    [LocalizedDescription(nameof(Resources.PropertyPositionValueDescription))]
    [DefaultValue(null)]
    public InArgument<string> ColumnValueLevel1 { get; set; }

    /// <summary>
    /// All columns of the tree.
    /// </summary>
    [Browsable(false)]
    public List<string> AllColumns { get; set; }

    /// <summary>
    /// Select the first element on level 1.
    /// </summary>
    [Browsable(false)]
    public bool SelectLevel1 { get; set; }

    /// <summary>
    /// Base validation runs first. Each required field then adds its own error, so several missing
    /// fields give several errors.
    /// </summary>
    protected override void CacheMetadata(NativeActivityMetadata metadata)
    {
        base.CacheMetadata(metadata);

        if (FocusedColumn.IsEmpty())
            metadata.AddValidationError(string.Format(Resources.FieldMustBeSetMessage, Resources.PropertyFocusedColumn));

        if (ColumnNameLevel0.IsEmpty())
            metadata.AddValidationError(string.Format(Resources.FieldMustBeSetMessage, Resources.PropertyHeaderColumn));

        if (ColumnValueLevel0.IsEmpty())
            metadata.AddValidationError(string.Format(Resources.FieldMustBeSetMessage, Resources.PropertyHeaderValue));

        // The level-1 fields are checked only when SelectLevel1 is set. Otherwise they are ignored
        // here and at run time.
        if (SelectLevel1)
        {
            if (ColumnNameLevel1.IsEmpty())
                metadata.AddValidationError(string.Format(Resources.FieldMustBeSetMessage, Resources.PropertyPositionColumn));

            if (ColumnValueLevel1.IsEmpty())
                metadata.AddValidationError(string.Format(Resources.FieldMustBeSetMessage, Resources.PropertyPositionValue));
        }
    }

    internal override async Task<ActivityResult> ExecuteAsync(IActivityContextWrapper context, CancellationToken cancellationToken)
    {
        var runtimeContext = PrepareRuntimeContext(context, cancellationToken);

        var data = new SAPExpandALVHierarchicalTableData()
        {
           Activity = this,
        };

        data.FocusedColumn = FocusedColumn.Get<string>(context);

        // The two lists run in parallel: index i of columns pairs with index i of values, with
        // level 0 first.
        var columns = new List<string>();
        var values = new List<string>();

        columns.Add(ColumnNameLevel0.Get<string>(context));
        values.Add(ColumnValueLevel0.Get<string>(context));

        // With SelectLevel1 false both arrays have length 1. With it true both have length 2,
        // index 1 holding the level-1 pair.
        if (SelectLevel1)
        {
            columns.Add(ColumnNameLevel1.Get<string>(context));
            values.Add(ColumnValueLevel1.Get<string>(context));
        }

        data.ConditionColumns = columns.ToArray();
        data.ConditionValues = values.ToArray();

        // The start is reported after the conditions are built and before the search.
        ActivityStart(runtimeContext, data);

        var searchResult = await SearchAsync(runtimeContext, cancellationToken); // use search for this activity
        data.NodeX = searchResult.Target.UiNode;
        data.Timeout = runtimeContext.GetExecuteTimeout();
        // The service's return value is kept and passed into the result, unlike the other
        // activities here, which return data.NodeX.
        var result = await ActivityActionService.Value.SAPExpandALVHierarchicalTableAsync(data, cancellationToken);

        return new ActivityResult(runtimeContext, result);
    }
}
