/*
 * Declares the view model for scraping a table. It holds the table node, its source columns and
 * extracted entries, a data preview and a selection provider, and the limit and settings.
 * SelectedEntry, Limit and auto-extract change only through the async setter and the SetLimit and
 * SetAutoExtract methods, since the properties have no setters. Columns are built through
 * attribute selection, extract-similar requests and confirmation.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Drawing;
using System.Threading.Tasks;
using UiPath.Shared;
using UiPath.Shared.Activities.Design.Contracts;
using UiPath.Shared.Activities.Design.ViewModels.Contracts;
using UiPath.UIAutomationNext.Contracts;
using UiPath.UIAutomationNext.Enums;
using UiPath.UIAutomationNext.Models;
using UiPath.UIAutomationNext.Models.ExtractData;

namespace UiPath.UIAutomationNext.Activities.Design.ViewModels.ExtractData
{
    internal interface IScrapeTableViewModel
    {
        IUiNodeX Table { get; }
        List<DataSourceColumn> SourceColumns { get; }
        ObservableCollection<DataEntry> Entries { get; }
        DataEntry SelectedEntry { get; }
        Task SetSelectedEntryAsync(DataEntry entry);
        BaseDataPreviewViewModel DataPreview { get; }
        BaseDataSelectionProvider SelectionProvider { get; }
        DataLimit Limit { get; }
        List<LocalizedEnum> LimitTypes { get; }
        ScrapeSettings Settings { get; }
        IDispatcherService DispatcherService { get; }
        ExtractionContent ExtractionContent { get; }

        void SetLimit(DataLimit limit);
        void SetAutoExtract(bool autoExtract);
        void ConfirmColumn();

        bool IsColumnConfirmVisible(DataColumn column);

        Task ExtractSimilarEntryAsync(DataColumn column, Point? position);
        /// <summary>
        /// resetCurrentColumn defaults to true and fromSelectionOnly to false, and the bool reports
        /// whether the close took place.
        /// </summary>
        Task<bool> TryForceCloseSelectAttributeOptionsAsync(bool resetCurrentColumn = true, bool fromSelectionOnly = false);

        /// <summary>
        /// Only attribute is required. The defaults of false, null and false correspond to the
        /// FromColumn and FromExtractSimilar values that the select attribute view model exposes.
        /// </summary>
        Task StructuredTableColumnAttributeSelectedAsync(UiNodeAttribute attribute, bool isExtra = false,
            DataSourceColumn fromColumn = null, bool fromExtractSimilar = false);
    }
}
