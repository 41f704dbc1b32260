using System.Activities;
using System.Activities.Statements;
using System.ComponentModel;
using System.Data;
using UiPath.Core;
using UiPath.UIAutomationNext.Activities.Attributes;
using UiPath.UIAutomationNext.Activities.Helpers;
using UiPath.UIAutomationNext.Activities.Models;
using UiPath.UIAutomationNext.Attributes;
using UiPath.UIAutomationNext.Contracts;
using UiPath.UIAutomationNext.Extensions;
using UiPath.UIAutomationNext.Models.ExtractData;
using Resources = UiPath.UIAutomationNext.Properties.UiPath_UIAutomationNext;

namespace UiPath.UIAutomationNext.Activities;

/// <summary>
/// Runs its body once for each element that the extraction finds in the target, page after page,
/// as the rows of the extracted table (each row's element is the one of its first column).
/// </summary>
[ActivityType(SelectionActivityType.ExtractData)]
[LocalizedActivityCategory]
[LocalizedDisplayName(nameof(Resources.ActivityNameForEachUiElement))]
public class NForEachUiElement : NExtractDataBase
{
    /// <summary>
    /// This class keeps its own lazy service field, built from the same resolver as the base
    /// class's field.
    /// </summary>
    private readonly Lazy<IDataExtractionService> _dataExtractionService;
    private readonly Lazy<IDriverService> _driverService;
    /// <summary>
    /// Implementation variables keep the element list and the position in workflow state between
    /// body runs.
    /// </summary>
    private readonly Variable<List<UiElement>> _elements = new();
    private readonly Variable<int> _index = new();

    public NForEachUiElement() : this(null)
    {
    }

    internal NForEachUiElement(IServiceResolver serviceResolver) : base(serviceResolver)
    {
        _dataExtractionService = CreateService<IDataExtractionService>(serviceResolver);
        _driverService = CreateService<IDriverService>(serviceResolver);
        // The default body is an empty Sequence that receives each element as "CurrentElement".
        Body = new ActivityAction<UiElement>
        {
            Argument = new DelegateInArgument<UiElement>("CurrentElement"),
            Handler = new Sequence { DisplayName = Resources.Do }
        };
    }

    /// <summary>The rows kept are those that match it; none is dropped without filters.</summary>
    [Browsable(false)]
    public FilterArgument Filter { get; set; }

    [Browsable(false)]
    public ActivityAction<UiElement> Body { get; set; }

    protected override void CacheMetadata(NativeActivityMetadata metadata)
    {
        base.CacheMetadata(metadata);
        Filter?.RegisterArguments(metadata);
        metadata.AddImplementationVariable(_elements);
        metadata.AddImplementationVariable(_index);
    }

    /// <summary>
    /// Always a new empty table, so there are no earlier rows to append to.
    /// </summary>
    internal override DataTable GetDataTable(IActivityContextWrapper context) => new DataTable();

    internal override async Task<ActivityResult> ExecuteAsync(IActivityContextWrapper context, CancellationToken cancellationToken)
    {
        var runtimeContext = PrepareRuntimeContext(context, cancellationToken);
        // A filter with no entries is treated as no filter at all.
        var filter = Filter?.Filters?.Count > 0 ? Filter : null;
        // Filter values are read from the context here, before the rows are read on another
        // thread.
        filter?.SaveValues(context);

        IUiNodeX target = null;
        // The search lambda assigns target. target stays null until the enumerator calls the
        // lambda.
        var request = new ExtractDataRequest
        {
            TargetSearchFunction = async () => target = await SearchNodeAsync(runtimeContext, cancellationToken),
            Metadata = context.Get(ExtractMetadata),
            ExtractDataSettings = context.Get(ExtractDataSettings),
            DataTable = GetDataTable(context),
            Limit = new DataLimit { Type = LimitExtractionTo, Count = MaximumResults == null ? 0 : context.Get(MaximumResults) },
            SessionId = Guid.NewGuid().ToString(),
        };
        // Passed to the enumerator, which decides what a failure while reading rows does.
        var continueOnError = context.Get(ContinueOnError);

        // The rows are read off the workflow thread: each next page is extracted as the rows
        // before it run out.
        var elements = await Task.Run(() =>
        {
            using var rows = new UiNodeInfoEnumerator(request, filter, _dataExtractionService.Value, _driverService.Value,
                runtimeContext.GetExecuteTimeout(), continueOnError, cancellationToken);
            var found = new List<UiElement>();
            while (rows.MoveNext())
            {
                // First() throws if a row has no values.
                var element = rows.Current.Values.First();
                element.EnsureUiElement();
                found.Add(element.UiElement);
            }

            return found;
        }, cancellationToken);

        // target may still be null here if the search never ran.
        return new ActivityResult<List<UiElement>>(runtimeContext, target, elements);
    }

    internal override void OnScopeEndExecute(NativeActivityContext context, ActivityResult result)
    {
        base.OnScopeEndExecute(context, result);
        // With no handler, or with a result of another type, no body runs and the activity
        // completes.
        if (Body?.Handler == null || result is not ActivityResult<List<UiElement>> elements)
            return;

        _elements.Set(context, elements.Value);
        _index.Set(context, 0);
        ScheduleNext(context);
    }

    /// <summary>The body runs for one element at a time, the next when it completes.</summary>
    private void ScheduleNext(NativeActivityContext context)
    {
        var elements = _elements.Get(context);
        var index = _index.Get(context);
        // An empty list schedules nothing, so the body never runs.
        if (index >= elements.Count)
            return;

        // The index is advanced before scheduling, so the completion callback picks up the next
        // element.
        _index.Set(context, index + 1);
        context.ScheduleAction(Body, elements[index], OnBodyCompleted);
    }

    private void OnBodyCompleted(NativeActivityContext context, ActivityInstance completedInstance) => ScheduleNext(context);
}
