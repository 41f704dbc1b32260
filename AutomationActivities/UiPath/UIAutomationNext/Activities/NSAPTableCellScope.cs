/*
 * Finds an SAP table, resolves one cell from a column name plus a row index, selector or type, and
 * then runs a nested body scoped to that cell. ExecuteAsync gathers the inputs, locates the table
 * through SearchAsync and hands the cell lookup to the action service. That service returns the
 * cell together with the resolved row index. OnEndExecute then writes the row index to TableRow.
 * OnScopeEndExecute wraps the cell as a scope element and schedules Body with it.
 */
using System.Activities;
using System.Activities.Statements;
using System.ComponentModel;
using UiPath.UIAutomationNext.Activities.Attributes;
using UiPath.UIAutomationNext.Attributes;
using UiPath.UIAutomationNext.Contracts;
using UiPath.UIAutomationNext.Enums;
using UiPath.UIAutomationNext.Extensions;
using UiPath.UIAutomationNext.Models.ActivityActions;
using UiPath.UIAutomationNext.Activities.Extensions;
using Resources = UiPath.UIAutomationNext.Properties.UiPath_UIAutomationNext;

namespace UiPath.UIAutomationNext.Activities;

[ActivityType(SelectionActivityType.SAPTableCellScope)]
[LocalizedActivityCategory]
[LocalizedDisplayName(nameof(Resources.AcitivityNameSAPTableCellScope))]
[LocalizedDescription(nameof(Resources.ActivityDescriptionSAPTableCellScope))]
public class NSAPTableCellScope : TargetBase, IElementScope
{
    public NSAPTableCellScope() : this(null)
    {
    }

    internal NSAPTableCellScope(IServiceResolver serviceResolver) : base(serviceResolver)
    {
        Body = BuildBody();
    }

    [LocalizedCategory(nameof(Resources.CategoryInput))]
    [LocalizedDisplayName(nameof(Resources.PropertyColumnName))]
    [LocalizedDescription(nameof(Resources.PropertyColumnNameDescription))]
    [DefaultValue(null)]
    public InArgument<string> ColumnName { get; set; }

    [LocalizedCategory(nameof(Resources.CategoryInput))]
    [LocalizedDisplayName(nameof(Resources.PropertyRowIndex))]
    [LocalizedDescription(nameof(Resources.PropertyRowIndexDescription))]
    [DefaultValue(null)]
    public InArgument<uint> RowIndex { get; set; }

    [LocalizedCategory(nameof(Resources.CategoryInput))]
    [LocalizedDisplayName(nameof(Resources.PropertyRowSelector))]
    [LocalizedDescription(nameof(Resources.PropertyRowSelectorDescription))]
    [DefaultValue(null)]
    public InArgument<string> RowSelector { get; set; }

    [LocalizedCategory(nameof(Resources.CategoryInput))]
    [LocalizedDisplayName(nameof(Resources.PropertyRowType))]
    [LocalizedDescription(nameof(Resources.PropertyRowTypeDescription))]
    public InArgument<NSAPTableCellScopeRowType> RowType { get; set; }

    /// <summary>
    /// Set from the row index that the cell lookup reports; it stays untouched when unbound.
    /// </summary>
    [LocalizedCategory(nameof(Resources.CategoryOutput))]
    [LocalizedDisplayName(nameof(Resources.PropertyTableRow))]
    [LocalizedDescription(nameof(Resources.PropertyTableRowDescription))]
    [DefaultValue(null)]
    public OutArgument<uint> TableRow { get; set; }

    [Browsable(false)]
    public IEnumerable<string> ColumnNames { get; set; }

    [Browsable(false)]
    public ActivityAction<object> Body { get; set; }

    internal override async Task<ActivityResult> ExecuteAsync(IActivityContextWrapper context, CancellationToken cancellationToken)
    {
        var runtimeContext = PrepareRuntimeContext(context, cancellationToken);

        var data = new SAPTableCellScopeData
        {
            Activity = this,
            Column = ColumnName.Get(context),
            RowSelector = RowSelector.Get(context),
            RowIndex = RowIndex.Get(context),
            RowType = RowType.Get(context),
        };

        ActivityStart(runtimeContext, data);
        var result = await SearchAsync(runtimeContext, cancellationToken);
        // The node handed to the action service is the table found by the search; the cell itself
        // comes back in the execute result.
        data.NodeX = result.Target.UiNode;
        data.Timeout = runtimeContext.GetExecuteTimeout();

        var executeResult = await ActivityActionService.Value.SAPGetTableCellAsync(data, cancellationToken);
        // The row index becomes the typed value that OnEndExecute writes to TableRow. The cell
        // becomes the result node that OnScopeEndExecute turns into the body's scope.
        return new ActivityResult<uint>(runtimeContext, executeResult.Cell, executeResult.RowIndex);
    }

    internal override void OnEndExecute(ActivityContext context, ActivityResult result)
    {
        base.OnEndExecute(context, result);
        // Only a uint-valued result carries a row index; any other result leaves TableRow unset.
        if (result is not ActivityResult<uint> tResult)
            return;
        TableRow?.Set(context, tResult.Value);
    }

    internal override void OnScopeEndExecute(NativeActivityContext context, ActivityResult result)
    {
        base.OnScopeEndExecute(context, result);

        // Without a handler nothing runs in the cell scope, and the activity ends after the base
        // handling.
        if (Body?.Handler == null)
            return;

        // The cell node is wrapped, tagged as an SAP table cell scope and set as scope context
        // before scheduling, so the body starts with that scope in place and also receives it as
        // its argument.
        var scopeNode = UiPath.Core.UiElement.From(result.Node);
        scopeNode.ScopeType = UiPath.UIAutomationCore.Contracts.ActivityScopeType.SAPTableCell;
        context.SetScopeContext(scopeNode);
        context.ScheduleAction(Body, scopeNode, OnBodyCompleted, OnFault);
    }

    /// <summary>
    /// Nothing to do when the body finishes; the activity completes once its scheduled body is
    /// done.
    /// </summary>
    private void OnBodyCompleted(NativeActivityContext context, ActivityInstance completedInstance)
    {
    }

    private void OnFault(NativeActivityFaultContext faultContext, Exception propagatedException,
        ActivityInstance propagatedFrom)
    {
        // Rethrows the body's exception with its original stack trace, so a failure inside the
        // body faults this activity instead of being handled here.
        System.Runtime.ExceptionServices.ExceptionDispatchInfo.Capture(propagatedException).Throw();
    }

    private static ActivityAction<object> BuildBody()
    {
        // The body takes the scope as the ContextTarget argument and starts as an empty Sequence
        // labelled with the localized Do text.
        return new ActivityAction<object>
        {
            Argument = new DelegateInArgument<object>("ContextTarget"),
            Handler = new Sequence
            {
                DisplayName = Resources.Do
            }
        };
    }
}
