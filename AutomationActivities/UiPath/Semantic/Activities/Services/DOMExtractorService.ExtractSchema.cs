/*
 * Builds a page schema by passing one DOM cache through a fixed chain of services, each of which
 * reads or enriches it: element collection, optional Flutter info, UI language and region
 * detection, a framework-specific element update, filtering, tree building, and schema extraction.
 */
using System;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using UiPath.Semantic.Activities.Contracts;
using UiPath.Semantic.Activities.Enums;
using UiPath.Semantic.Activities.Extensions;
using UiPath.Semantic.Activities.Models;
using UiPath.Semantic.Activities.Services.Contracts;
using UiPath.Semantic.Activities.Services.Helpers;
using UiPath.UIAutomationNext.Enums;
using UiPath.UIAutomationNext.Utils;

namespace UiPath.Semantic.Activities.Services
{
    internal partial class DOMExtractorService : BaseExtractor<ExtractDOMRequest>, IDOMExtractorService
    {
        private async Task<Schema> ExtractSchema(DOMCache cache, DOMExtractorOptions options, CancellationToken token)
        {
            await _domElementsDataService.CollectElementsAsync(cache, token);

            if (options.Frameworks.HasFlag(UIFrameworks.Flutter))
            {
                cache.FrameworkDOMData.FlutterInfo = await _flutterCDP.GetFlutterInfoAsync(cache, options.ProcessInfo, _logger, cache.TabId).ConfigureAwait(false);
            }

            await _localizationLanguageService.GetUILanguageAndRegion(cache, options.IsForSemanticDetectActivity, options.ScreenshotBitmap);

            // The handler is picked from the cache's frameworks and pattern info; the Sharepoint
            // and Workday handlers shown here throw from UpdateElementsAsync.
            var framework = _dOMExtractorFrameworksFactory.GetFramework(cache.Properties.UIFrameworks, cache.Properties.PatternInfo);
            await framework.UpdateElementsAsync(cache, options, token);
            // Filtering runs after the framework update and before tree building, so the tree only
            // holds elements that ShouldBeEmited accepts.
            cache.Elements = cache.Elements.Where(e => ShouldBeEmited(e)).ToList();

            await _domTreeBuilderService.InitializeCacheTreeAsync(cache, options, token);

            var schema = await _domTreeExtractorService.GetSchema(cache, options.DesignAndStudioIntegrationOptions.SchemaDetail, token);

            return schema;
        }

    }
}
