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
        /// OCR steps search a screenshot of the application, native text steps its native scrape;
        /// selector, image and text steps that the driver searches need nothing beforehand.
        /// </summary>
        protected static CacheRequirements GetRequirements(TargetSearchSteps step)
        {
            switch (step)
            {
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
        /// Searches the target or anchor by one step, below the application: the selectors, the image
        /// and the native text through the driver, the fuzzy selector through the advanced search,
        /// the texts in what the cache read of the application. Areas are relative to the application.
        /// </summary>
        protected async Task<ITargetStepSearchResult> GetMatchesByTargetStep(ITarget target, TargetSearchSteps step, ISearchCache cache, IUiNodeX application, TimeoutToken timeout)
        {
            var result = new TargetStepSearchResult { Target = target, Step = step };
            var location = cache.ApplicationArea.Location;
            switch (step)
            {
                case TargetSearchSteps.Selector:
                    result.Matches = await SearchAsync(new SearchPartialSelectorRequest
                    {
                        ParentNode = application,
                        Selector = target.PartialSelector,
                        ApplicationLocation = location,
                        Logger = cache.Logger,
                    }, timeout);
                    break;
                case TargetSearchSteps.FullSelector:
                    result.Matches = await SearchAsync(new SearchFullSelectorRequest
                    {
                        ParentNodes = new[] { _driverService.GetNewNode() },
                        Selector = target.FullSelector,
                        IsEmptyAreaValid = (target.OwnerTarget?.Visibility ?? NElementVisibility.None) == NElementVisibility.None,
                        ApplicationLocation = location,
                        Logger = cache.Logger,
                    }, timeout);
                    break;
                case TargetSearchSteps.FuzzySelector:
                    var checks = _selectorService.GetFuzzyChecks(target.FuzzyPartialSelector);
                    result.Matches = await SearchAsync(new SearchFuzzySelectorRequest
                    {
                        ParentNodes = new[] { application },
                        Selector = checks?.Selector ?? target.FuzzyPartialSelector,
                        Text = checks?.Text,
                        TextMethod = checks?.TextMethod ?? GetTextMethod.Auto,
                        Accuracy = target.OwnerTarget?.FuzzyAccuracy ?? 0.5,
                        MaxResults = target.OwnerTarget?.FuzzyMatches ?? 100,
                        ApplicationLocation = location,
                        Logger = cache.Logger,
                    }, target, timeout);
                    break;
                case TargetSearchSteps.TextFindAll:
                    result.Matches = await SearchAsync(new SearchTextBySelectorRequest { ParentNode = application, Text = target.NativeText, Logger = cache.Logger }, timeout);
                    break;
                case TargetSearchSteps.Image:
                    result.Matches = await SearchAsync(new SearchImageRequest { ImageToFindBase64 = target.ImageBase64, ImageAccuracy = target.Accuracy, Logger = cache.Logger }, application, timeout);
                    break;
                case TargetSearchSteps.TextNative:
                    result.Matches = Search(new SearchTextRequest { Text = target.NativeText, ScrapeResult = cache.NativeScrapingResult, Logger = cache.Logger });
                    break;
                case TargetSearchSteps.Ocr:
                    result.Matches = Search(new SearchTextRequest { Text = target.CvText, ScrapeResult = cache.OcrResult, Logger = cache.Logger });
                    break;
            }

            return result;
        }

        /// <summary>
        /// Asks the driver for every node of the selector below the parent, again until some are
        /// found or the time is up.
        /// </summary>
        private static Task<IReadOnlyList<IElementMatch>> SearchAsync(ISearchPartialSelectorRequest request, TimeoutToken timeout) =>
            FindAllAsync(new[] { request.ParentNode }, request.Selector, request.ApplicationLocation, timeout);

        /// <summary>
        /// As a partial selector, below the root; a match without an area counts only when the
        /// request allows it.
        /// </summary>
        private static async Task<IReadOnlyList<IElementMatch>> SearchAsync(ISearchFullSelectorRequest request, TimeoutToken timeout) =>
            (await FindAllAsync(request.ParentNodes, request.Selector, request.ApplicationLocation, timeout))
                .Where(m => request.IsEmptyAreaValid || !m.Region.IsEmpty).ToArray();

        private static Task<IReadOnlyList<IElementMatch>> FindAllAsync(IEnumerable<IUiNodeX> parentNodes, string selector, Point applicationLocation, TimeoutToken timeout)
        {
            var parents = parentNodes.OfType<IDriverUiNode>().ToArray();
            if (parents.Length == 0 || string.IsNullOrWhiteSpace(selector))
            {
                return Task.FromResult<IReadOnlyList<IElementMatch>>(new IElementMatch[0]);
            }

            return WaitForMatchesAsync(() => Task.FromResult(parents
                .SelectMany(parent => parent.UiNode.FindAll(UiFindScope.Descendants, selector).Nodes)
                .Select(node => ToElementMatch(node, applicationLocation))
                .ToArray()), timeout);
        }

        /// <summary>
        /// The elements most like the fuzzy selector below each parent, scored by how alike they
        /// are, again until some are found or the time is up.
        /// </summary>
        private async Task<IReadOnlyList<IElementMatch>> SearchAsync(ISearchFuzzySelectorRequest request, ITarget target, TimeoutToken timeout)
        {
            if (string.IsNullOrWhiteSpace(request.Selector))
            {
                return new IElementMatch[0];
            }

            return await WaitForMatchesAsync(async () => (await Task.WhenAll(request.ParentNodes.Select(parent => _searchService.GetAdvancedSelectorMatchesAsync(new AdvancedSelectorSearchRequest
            {
                ParentNode = parent,
                ApplicationLocation = request.ApplicationLocation,
                FriendlyName = target.GetDebugName(),
                Logger = request.Logger,
                SelectorData = new FuzzySelectorData
                {
                    Selector = request.Selector,
                    Accuracy = request.Accuracy,
                    MaxResults = request.MaxResults,
                    Text = request.Text,
                    TextMethod = request.TextMethod,
                },
            }, timeout)))).SelectMany(r => r.Matches).ToArray(), timeout);
        }

        /// <summary>
        /// Every occurrence of the text that the driver finds in the parent (the application), with
        /// its area relative to it, again until some are found or the time is up.
        /// </summary>
        private static Task<IReadOnlyList<IElementMatch>> SearchAsync(ISearchTextBySelectorRequest request, TimeoutToken timeout)
        {
            if (!(request.ParentNode is IDriverUiNode parent) || string.IsNullOrWhiteSpace(request.Text))
            {
                return Task.FromResult<IReadOnlyList<IElementMatch>>(new IElementMatch[0]);
            }

            return WaitForMatchesAsync(() =>
            {
                var matches = new List<IElementMatch>();
                for (var occurrence = 1; parent.UiNode.FindString(request.Text, occurrence, null) is { width: > 0, height: > 0 } region; occurrence++)
                {
                    matches.Add(new ElementMatch(DriverService.ToRectangle(region), 1));
                }

                return Task.FromResult(matches.ToArray());
            }, timeout);
        }

        /// <summary>
        /// Where the driver finds the image in the application, with its area relative to it, again
        /// until it is found or the time is up.
        /// </summary>
        private static Task<IReadOnlyList<IElementMatch>> SearchAsync(ISearchImageRequest request, IUiNodeX application, TimeoutToken timeout)
        {
            if (!(application is IDriverUiNode parent) || string.IsNullOrEmpty(request.ImageToFindBase64))
            {
                return Task.FromResult<IReadOnlyList<IElementMatch>>(new IElementMatch[0]);
            }

            var image = UiFactory.Instance.CreateImage(request.ImageToFindBase64);
            return WaitForMatchesAsync(() => Task.FromResult(parent.UiNode.FindImage(image, request.ImageAccuracy) is { width: > 0, height: > 0 } region
                ? new IElementMatch[] { new ElementMatch(DriverService.ToRectangle(region), 1) }
                : new IElementMatch[0]), timeout);
        }

        /// <summary>
        /// Every run of words of the scrape that reads as the text, word by word.
        /// </summary>
        private static IReadOnlyList<IElementMatch> Search(ISearchTextRequest request)
        {
            var words = request.ScrapeResult?.Infos;
            var textWords = request.Text?.Split(new char[0], StringSplitOptions.RemoveEmptyEntries) ?? new string[0];
            if (words == null || textWords.Length == 0)
            {
                return new IElementMatch[0];
            }

            return Enumerable.Range(0, Math.Max(words.Count - textWords.Length + 1, 0))
                .Where(start => textWords.Select((word, i) => word == words[start + i].Text).All(same => same))
                .Select(start => (IElementMatch)new ElementMatch(words.Skip(start).Take(textWords.Length).Select(w => w.ClientRegion).Aggregate(Rectangle.Union), 1))
                .ToArray();
        }

        private static async Task<IReadOnlyList<IElementMatch>> WaitForMatchesAsync(Func<Task<IElementMatch[]>> search, TimeoutToken timeout)
        {
            var matches = new IElementMatch[0];
            await Wait.For(async () => (matches = await search()).Length > 0, timeout.GetRemainingMilliseconds(), timeout.CancellationToken);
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
