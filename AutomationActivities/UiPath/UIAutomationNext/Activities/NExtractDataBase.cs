using System.Activities;
using System.ComponentModel;
using System.Data;
using UiPath.UIAutomationNext.Activities.Attributes;
using UiPath.UIAutomationNext.Attributes;
using UiPath.UIAutomationNext.Contracts;
using UiPath.UIAutomationNext.Enums;
using UiPath.UIAutomationNext.Models.ActivityActions;
using UiPath.UIAutomationNext.Models.ExtractData;
using Resources = UiPath.UIAutomationNext.Properties.UiPath_UIAutomationNext;

namespace UiPath.UIAutomationNext.Activities;

/// <summary>
/// Extracts the table that the target holds, page by page: after each page it clicks the next
/// link, when one is set, until no next link is found or the limit of results is reached. Columns
/// the wizard renamed or deleted are added under their formats. The forms of the activity say where
/// the rows go.
/// </summary>
public abstract class NExtractDataBase : TargetBase, IDataExtractionActivity
{
    private readonly Lazy<IDataExtractionService> _dataExtractionService;

    internal NExtractDataBase(IServiceResolver serviceResolver) : base(serviceResolver)
    {
        _dataExtractionService = CreateService<IDataExtractionService>(serviceResolver);
    }

    /// <summary>
    /// What the extraction reads of the table, as the extraction wizard wrote it.
    /// </summary>
    [Browsable(false)]
    public InArgument<string> ExtractMetadata { get; set; }

    /// <summary>
    /// The columns and their formats, as the extraction wizard wrote them.
    /// </summary>
    [Browsable(false)]
    public InArgument<string> ExtractDataSettings { get; set; }

    [LocalizedCategory(nameof(Resources.CategoryOptions))]
    [LocalizedDisplayName(nameof(Resources.PropertyLimitType))]
    public LimitType LimitExtractionTo { get; set; }

    /// <summary>
    /// The most rows to extract; 0 extracts all.
    /// </summary>
    [LocalizedCategory(nameof(Resources.CategoryOptions))]
    public InArgument<int> MaximumResults { get; set; }

    /// <summary>
    /// Seconds waited after the next link is clicked, before the next page is read.
    /// </summary>
    [LocalizedCategory(nameof(Resources.CategoryOptions))]
    [LocalizedDisplayName(nameof(Resources.PropertyDelayBetweenPages))]
    public InArgument<double> DelayBetweenPages { get; set; }

    /// <summary>
    /// The element clicked to go to the next page; null extracts one page.
    /// </summary>
    [Browsable(false)]
    public TargetAnchorable NextLink { get; set; }

    /// <summary>
    /// Adds the extracted rows after the rows the table already has, instead of replacing them.
    /// </summary>
    [LocalizedCategory(nameof(Resources.CategoryOptions))]
    public virtual bool AppendResults { get; set; }

    /// <summary>
    /// The table that the extracted rows are added to.
    /// </summary>
    internal abstract DataTable GetDataTable(IActivityContextWrapper context);

    internal override async Task<ActivityResult> ExecuteAsync(IActivityContextWrapper context, CancellationToken cancellationToken)
    {
        var runtimeContext = PrepareRuntimeContext(context, cancellationToken);
        var metadata = context.Get(ExtractMetadata);
        var formats = ScrapeTable.Deserialize(ExtractDataSettings == null ? null : context.Get(ExtractDataSettings)).Formats;
        var anyFormatChanged = formats.Any(format => format.IsChanged());
        var maximum = LimitExtractionTo == LimitType.None ? 0 : (MaximumResults == null ? 0 : context.Get(MaximumResults));
        var delayBetweenPages = DelayBetweenPages == null ? 0 : (int)(context.Get(DelayBetweenPages) * 1000);

        var dataTable = GetDataTable(context);
        if (!AppendResults)
        {
            dataTable.Clear();
        }

        var node = await SearchNodeAsync(runtimeContext, cancellationToken);
        var firstRow = dataTable.Rows.Count;
        while (true)
        {
            var page = new DataTable();
            await _dataExtractionService.Value.ExtractPageDataAsync(node, page, metadata, TimeoutToken.FromCancellationToken(cancellationToken));
            if (anyFormatChanged)
            {
                _dataExtractionService.Value.ApplyColumnFormats(formats, page, dataTable);
            }
            else
            {
                dataTable.Merge(page, true, MissingSchemaAction.Add);
            }

            if (maximum > 0 && dataTable.Rows.Count - firstRow >= maximum)
            {
                while (dataTable.Rows.Count - firstRow > maximum)
                {
                    dataTable.Rows.RemoveAt(dataTable.Rows.Count - 1);
                }
                break;
            }

            if (NextLink == null || cancellationToken.IsCancellationRequested || page.Rows.Count == 0)
            {
                break;
            }

            var nextLink = await SearchAsync(runtimeContext.Clone(timeout: 0, throwErrorIfNotFound: false), NextLink, cancellationToken);
            if (nextLink?.Target?.UiNode == null)
            {
                break;
            }

            await ActivityActionService.Value.ClickAsync(new ClickData
            {
                Activity = this,
                NodeX = nextLink.Target.UiNode,
                MouseButton = NMouseButton.Left,
                ClickType = NClickType.Single
            }, cancellationToken);

            if (delayBetweenPages > 0)
            {
                await Task.Delay(delayBetweenPages, cancellationToken);
            }
            node = await SearchNodeAsync(runtimeContext, cancellationToken);
        }

        return new ActivityResult<DataTable>(runtimeContext, node, dataTable);
    }
}
