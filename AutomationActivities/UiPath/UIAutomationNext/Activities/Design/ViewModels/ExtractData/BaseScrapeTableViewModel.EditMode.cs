/*
 * In edit mode, searches the application again for the saved table target and stores the found
 * node as Table. When the search fails, it keeps the search's error message and stops before
 * building the table descriptor. When it succeeds, it clears that message, records CV table data
 * for Content Analyzer extraction and asks the driver about multipage support, then builds the
 * descriptor.
 */
using System;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using UiPath.UIAutomationNext.Contracts;
using UiPath.UIAutomationNext.Enums;
using UiPath.UIAutomationNext.Models;
using UiPath.UIAutomationNext.Models.CV;
using UiPath.UIAutomationNext.Models.ExtractData;
using UiPath.UIAutomationNext.Activities.Design.Extensions;

using Newtonsoft.Json.Linq;
using UiPath.UIAutomationNext.Activities.Design.Services;
namespace UiPath.UIAutomationNext.Activities.Design.ViewModels.ExtractData;

internal partial class BaseScrapeTableViewModel : BaseViewModel, IScrapeTableViewModel
{
    public async Task SetupTableDescriptorOnEditMode(CancellationToken cancellationToken)
    {
        if (_editTableTarget is IArgumentTarget argumentTarget)
        {
            _ = argumentTarget.ResolveSelectors(_argumentStringViewService, SelectionProvider.VariableProvider);
            FindInApplicationRequest request = new FindInApplicationRequest()
            {
                Application = App,
                Target = _editTableTarget,
                OCREngine = OCREngine,
            };

            ISearchResult result = await _targetFindService.FindAsync(request, cancellationToken);
            // Table becomes null when the result, its target or its node is missing, which sends
            // control to the failure branch.
            Table = result?.Target?.UiNode;
            if (Table is null)
            {
                ExtractionErrorMessage = result?.Message?.Message;

                // Disable the multi-page scraping if the table is was not be automatically extracted.
                IsMultiPageScrapingSupported = Entries.Any(e => e is DataNextLink);

                return;
            }

            ExtractionErrorMessage = null;

            //  In case of CV, we should get Additional Options from the selector.
            if (ExtractionType == ExtractType.ContentAnalyzer)
            {
                // Stays null when the match is not a CVTableElementMatch.
                _editCvTableData = (result.Target.ElementMatch as CVTableElementMatch)?.Table;
            }

            // Set if Multi page option is supported
            IsMultiPageScrapingSupported = await _driverAsyncService.SupportsMultipageScrapingAsync(Table);
            // Runs only after Table and the multipage flag have been set.
            await SetupTableDescriptor(cancellationToken);
        }
    }
}
