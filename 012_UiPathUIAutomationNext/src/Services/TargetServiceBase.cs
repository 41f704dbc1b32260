using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using UiPath.Shared.Anchor2.ElementMatches;
using UiPath.UIAutomationNext.Contracts;
using UiPath.UIAutomationNext.Contracts.Target;
using UiPath.UIAutomationNext.Enums;
using UiPath.UIAutomationNext.Models;

namespace UiPath.UIAutomationNext.Services
{
    /// <summary>
    /// Base of the services that search a target with its anchors: which search steps there are,
    /// what each needs taken of the application first, and the search of one step.
    /// </summary>
    internal abstract class TargetServiceBase
    {
        private readonly ISelectorService _selectorService;
        private readonly IDriverService _driverService;
        private readonly IOcrService _ocrService;
        private readonly ISearchService _searchService;
        private readonly IImageService _imageService;

        protected TargetServiceBase(
            ISelectorService selectorService,
            IDriverService driverService,
            IOcrService ocrService,
            ISearchService searchService,
            IImageService imageService)
        {
            _selectorService = selectorService;
            _driverService = driverService;
            _ocrService = ocrService;
            _searchService = searchService;
            _imageService = imageService;
        }

        /// <summary>
        /// Every valid step of the target and of its anchors, each once.
        /// </summary>
        protected static IEnumerable<TargetSearchSteps> GetAllSearchSteps(ITarget target)
        {
            return target.GetTargetAndAnchors()
                .SelectMany(t => t.GetValidSearchStepsEnumerable())
                .Distinct();
        }

        /// <summary>
        /// Image and OCR steps search a screenshot of the application, native text steps its
        /// native scrape; selector steps need nothing beforehand.
        /// </summary>
        protected static CacheRequirements GetRequirements(TargetSearchSteps step)
        {
            switch (step)
            {
                case TargetSearchSteps.Image:
                    return CacheRequirements.Screenshot;
                case TargetSearchSteps.Ocr:
                    return CacheRequirements.Screenshot | CacheRequirements.Ocr;
                case TargetSearchSteps.TextNative:
                    return CacheRequirements.NativeScraping;
                default:
                    return CacheRequirements.None;
            }
        }

        /// <summary>
        /// Takes the screenshot and reads it by OCR when the steps need them. No service here
        /// scrapes natively, so the native scrape stays empty and its steps are left out.
        /// </summary>
        protected async Task UpdateCache(SearchCache cache, CacheRequirements requirements, Func<SearchProgress, Task> reportProgressAsync, CancellationToken token)
        {
            if ((requirements & (CacheRequirements.Screenshot | CacheRequirements.Ocr)) == 0)
            {
                return;
            }

            await reportProgressAsync(new SearchProgress(isTakingScreenshot: true));
            try
            {
                cache.ApplicationScreenshot = _imageService.GetScreenshot(cache.ApplicationArea);
            }
            finally
            {
                await reportProgressAsync(new SearchProgress());
            }

            if (requirements.HasFlag(CacheRequirements.Ocr) && !token.IsCancellationRequested)
            {
                cache.OcrResult = await _ocrService.ScrapeAsync(cache.ApplicationScreenshot, token);
            }
        }

        /// <summary>
        /// The window that the target is searched in: the application, which stands for its one
        /// window.
        /// </summary>
        protected static IUiNodeX GetAttachableWindowBySingleWindow(ITarget target, IUiNodeX application)
        {
            return application;
        }

        /// <summary>
        /// Searches the target or anchor by one step, below the application. A selector step finds
        /// the nodes of the partial selector, with their areas relative to the application; the
        /// other steps find nothing here.
        /// </summary>
        protected async Task<ITargetStepSearchResult> GetMatchesByTargetStep(ITarget target, TargetSearchSteps step, ISearchCache cache, IUiNodeX application, TimeoutToken timeout)
        {
            var result = new TargetStepSearchResult { Target = target, Step = step };
            if (step == TargetSearchSteps.Selector)
            {
                var request = new SearchPartialSelectorRequest
                {
                    ParentNode = application,
                    Selector = target.PartialSelector,
                    ApplicationLocation = cache.ApplicationArea.Location,
                    Logger = cache.Logger,
                };
                result.Matches = await SearchAsync(request, timeout);
            }

            return result;
        }

        /// <summary>
        /// Asks the driver for every node of the selector below the parent, again until some are
        /// found or the time is up.
        /// </summary>
        private static async Task<IReadOnlyList<IElementMatch>> SearchAsync(ISearchPartialSelectorRequest request, TimeoutToken timeout)
        {
            IReadOnlyList<IElementMatch> matches = new IElementMatch[0];
            if (!(request.ParentNode is IDriverUiNode parent) || string.IsNullOrWhiteSpace(request.Selector))
            {
                return matches;
            }

            await Wait.For(() =>
            {
                matches = parent.UiNode.FindAll(UiFindScope.Descendants, request.Selector).Nodes
                    .Select(node => ToElementMatch(node, request.ApplicationLocation))
                    .ToArray();
                return matches.Count > 0;
            }, timeout.GetRemainingMilliseconds(), timeout.CancellationToken);

            return matches;
        }

        private static IElementMatch ToElementMatch(UiNode node, Point applicationLocation)
        {
            var region = node.Get(UiNodeAttribute.Position) as Rectangle? ?? Rectangle.Empty;
            region.Offset(-applicationLocation.X, -applicationLocation.Y);
            return new UiNodeElementMatch(new UiNodeX(node), region);
        }
    }
}
