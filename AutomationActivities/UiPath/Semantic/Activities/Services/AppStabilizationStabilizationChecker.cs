/*
 * Judges whether an application's screen has settled by capturing screenshots of a UI node and
 * scoring their likeness through the vision service, with a fallback that compares element counts
 * of two schemas. GetDataAsync captures an image, optionally after attaching a browser debugger
 * scope, and packs it into an AppStabilizationData record. CheckIfStableAsync takes such a record,
 * captures again through GetScreenshotAndCompareAsync, which reuses GetDataAsync, and returns null
 * when it treats the screen as stable or a newer differing capture when not. A first GetDataAsync
 * result is needed before CheckIfStableAsync can be called, and RetryCount is state kept across
 * those calls.
 */
using System;
using System.Drawing;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using UiPath.Semantic.Activities.Extensions;
using UiPath.Semantic.Activities.Models;
using UiPath.Semantic.Activities.Services.Contracts;
using UiPath.UIAutomationNext.Contracts;
using UiPath.UIAutomationNext.Contracts.ActivityActions;
using UiPath.UIAutomationNext.Enums;
using UiPath.UIAutomationNext.Extensions;
using UiPath.Core.Activities.Anchor2.Helpers;
using UiPath.UIAutomationNext.Logger;
using UiPath.UIAutomationNext.Utils;
using IScreenshotService = UiPath.Semantic.Activities.Services.Contracts.IScreenshotService;

namespace UiPath.Semantic.Activities.Services;

internal class AppStabilizationChecker
{
    /// <summary>
    /// A pair of images scoring at or above this counts as unchanged. It also sets the third
    /// argument to GetSimilarity as Max(value - 0.2, 0.1), so the default 0.9 passes 0.7 and a
    /// value of 0.25 passes 0.1.
    /// </summary>
    public double ImageSimilarityScore { get; init; } = 0.9;
    /// <summary>
    /// The minimum MathUtils.GetSimilarity result between filtered element counts for two schemas
    /// to count as alike.
    /// </summary>
    public double SchemaSimilarityScore { get; init; } = 0.9;

    private readonly IBrowserDebuggerScopeFactory _debuggerScopeFactory;
    private readonly IScreenshotService _screenshotService;
    private readonly IVisionService _visionService;
    private readonly ITaggedLogger _logger;

    public AppStabilizationChecker(
        IBrowserDebuggerScopeFactory debuggerScopeFactory,
        UiPath.Semantic.Activities.Services.Contracts.IScreenshotService screenshotService,
        UiPath.UIAutomationNext.Contracts.IVisionService visionService,
        ITaggedLoggerFactory loggerFactory)
    {
        _debuggerScopeFactory = debuggerScopeFactory;
        _screenshotService = screenshotService;
        _visionService = visionService;
        _logger = loggerFactory.Create<AppStabilizationChecker>();
    }

    /// <summary>
    /// Grows by one on every CheckIfStableAsync call and is never reset here, so it counts calls
    /// over the checker's whole lifetime; it only appears in log output.
    /// </summary>
    public int RetryCount { get; private set; }

    /// <summary>
    /// Captures the node's screen, retrying up to 10 times while no image is returned. When
    /// prefetchImage is true, the debugger scope is attached first, for the page image to be prefetched through it, and handed to the caller inside
    /// the returned data.
    /// </summary>
    public async Task<AppStabilizationData> GetDataAsync(IUiNodeX node, NBrowserType browserType,
    bool prefetchImage, CancellationToken token)
    {
        IBrowserDebuggerScope? scope = null;
        if (prefetchImage)
        {
            _logger.Debug?.Write("GetScreenshotAsync ::: start attach debugger");
            scope = _debuggerScopeFactory.CreateScope();
            await scope.AttachAsync(node, token);
            _logger.Debug?.Write("GetScreenshotAsync ::: end attach debugger");
        }

        var result = await Retry<ITakeScreenshotResult?>.DoAsync(
            async () =>
            {
                var request = new TakeScreenshotRequest
                {
                    IsBrowser = browserType is not NBrowserType.None,
                    EnableScreenshotDefinitions = false,
                    Node = node
                };

                var result = await _screenshotService.TakeScreenshotAsync(request);

                if (result?.Image == null)
                {
                    _logger.Debug?.Write(
                        $"GetScreenshotAsync ::: screenshot FAILED with ScreenshotMode={result?.ScreenshotMode}; Area={result?.ScreenshotArea}");
                    _logger.Debug?.Write("GetScreenshotAsync ::: RETRY to take screenshot");
                    return null;
                }

                return result;
            },
            retryCount: 10);

        // The result can still be null if every attempt failed; a using on null is allowed, and
        // the null-conditional reads then yield Rectangle.Empty and an empty string. The
        // screenshot result is disposed once its image has been turned into base64.
        using (result)
        {
            _logger.Debug?.Write(
                $"GetScreenshotAsync ::: screenshot OK with ScreenshotMode={result?.ScreenshotMode}; Area={result?.ScreenshotArea}");
            return new AppStabilizationData
            {
                Area = result?.ScreenshotArea ?? Rectangle.Empty,
                ImageBase64 = result?.Image?.ToBase64() ?? string.Empty,
                DebuggerScope = scope,
                BrowserType = browserType,
                Node = node
            };
        }
    }

    public async Task<AppStabilizationData?> CheckIfStableAsync(AppStabilizationData screenshot, Models.Schema currentSchema,
        Models.Schema? previousSchema, CancellationToken token)
    {
        RetryCount++;
        _logger.Debug?.Write($"CheckIfStableAsync ::: attempt number {RetryCount}");

        // With no image to compare against, null is returned, which callers get as stable rather
        // than waiting.
        if (string.IsNullOrWhiteSpace(screenshot?.ImageBase64))
        {
            _logger.Debug?.Write($"CheckIfStableAsync ::: no current screenshot; fallback to stable");
            return null;
        }
        // A null here means the fresh capture matched the given one, or could not be captured at
        // all.
        var newScreenshot = await GetScreenshotAndCompareAsync(screenshot, token);
        if (newScreenshot is null)
        {
            _logger.Debug?.Write($"CheckIfStableAsync ::: STABLE by screenshot comparison");
            return null;
        }

        // With a previous schema, pixel differences are ignored when both the input-element counts
        // and the text-element counts stay alike; the text check runs only after the input check
        // passes.
        if (previousSchema != null)
        {
            if (IsSameSchemaByElements(previousSchema, currentSchema, e => e.IsInput()))
            {
                if (IsSameSchemaByElements(previousSchema, currentSchema, e => e.IsText()))
                {
                    return null;
                }
            }
        }

        AppStabilizationData? retryScreenshot = null;
        // Each attempt compares a new capture against newScreenshot, not against the previous
        // attempt, with a 200 delay between attempts; the lambda reports true when that capture
        // matched.
        await Retry<bool>.DoAsync(
            async () =>
            {
                retryScreenshot = await GetScreenshotAndCompareAsync(newScreenshot, token);
                var isStable = retryScreenshot is null;

                _logger.Debug?.Write($"CheckIfStableAsync ::: RETRY LOOP - same screenshot={isStable.ToString().ToUpperInvariant()}");

                return isStable;
            },
            retryCount: 3,
            delayOptions: new DelayOptions { DelayBetweenRetries = 200 });

        _logger.Debug?.Write("CheckIfStableAsync ::: NOT STABLE");
        // Returns the last attempt's capture when it still differed, otherwise newScreenshot.
        return retryScreenshot ?? newScreenshot;
    }

    private async Task<AppStabilizationData?> GetScreenshotAndCompareAsync(AppStabilizationData screenshot, CancellationToken token)
    {
        // Passing false means no debugger scope is attached, so the returned record's
        // DebuggerScope is null.
        var res = await GetDataAsync(screenshot.Node, screenshot.BrowserType, false, token);
        token.ThrowIfCancellationRequested();
        // A failed capture is treated as stable, the same as a match.
        if (string.IsNullOrWhiteSpace(res.ImageBase64))
        {
            _logger.Debug?.Write($"GetScreenshotAndCompareAsync ::: FAILED to capture screenshot; fallback to stable");
            return null;
        }

        // Both bitmaps are disposed when the method returns.
        using var image1 = screenshot.ImageBase64.Base64ToBitmap();
        using var image2 = res.ImageBase64.Base64ToBitmap();

        var similarityScore = _visionService.GetSimilarity(image1, image2, Math.Max(ImageSimilarityScore - 0.2, 0.1));

        if (similarityScore >= ImageSimilarityScore)
        {
            _logger.Debug?.Write($"GetScreenshotAndCompareAsync ::: STABLE with similarityScore={similarityScore:N2}");
            return null;
        }
        _logger.Debug?.Write($"GetScreenshotAndCompareAsync ::: NON-STABLE with similarityScore={similarityScore:N2}");
        return res;
    }

    /// <summary>
    /// Counts, in each schema, the elements that pass the filter and whose area overlaps that
    /// schema's ImageArea by at least 0.2 by IntersectionOverSmallestArea. Only the two counts are
    /// compared, so a change of which elements are present with an equal count still reads as
    /// alike.
    /// </summary>
    private bool IsSameSchemaByElements(Models.Schema s1, Models.Schema s2, Func<IRawUiNodeElement, bool> filter)
    {
        var similarityCard1 = s1.RawElements.OfType<IRawUiNodeElement>()
            .Count(e => filter(e) && e.Area.IntersectionOverSmallestArea(s1.ImageArea) >= 0.2);

        var similarityCard2 = s2.RawElements.OfType<IRawUiNodeElement>()
            .Count(e => filter(e) && e.Area.IntersectionOverSmallestArea(s2.ImageArea) >= 0.2);

        var similarity = UiPath.Shared.MathUtils.GetSimilarity(similarityCard2, similarityCard1);
        if (similarity >= SchemaSimilarityScore)
        {
            _logger.Debug?.Write($"CheckIfStableAsync ::: STABLE with elements similarity score={similarity:N2}; elementsBefore={similarityCard1}, elementsCurrent={similarityCard2}");
            return true;
        }
        _logger.Debug?.Write($"CheckIfStableAsync ::: NON-STABLE with elements similarity score={similarity:N2}; elementsBefore={similarityCard1}, elementsCurrent={similarityCard2}");
        return false;
    }
}

/// <summary>
/// Carries one capture together with what is needed to take the next one: the node and browser
/// type.
/// </summary>
internal record AppStabilizationData
{
    public IUiNodeX Node { get; init; }
    public NBrowserType BrowserType { get; init; }
    public Rectangle Area { get; init; }
    /// <summary>
    /// Empty when no image could be captured; CheckIfStableAsync and GetScreenshotAndCompareAsync
    /// read that as stable.
    /// </summary>
    public string ImageBase64 { get; init; }
    /// <summary>
    /// Set only when GetDataAsync was called with prefetchImage true.
    /// </summary>
    public IBrowserDebuggerScope DebuggerScope { get; init; }
}
