/*
 * Holds the state of one application for a selection session: its node, its screen area, a
 * screenshot of that area, and background results computed from them. Those results are OCR, a
 * native scrape, a computer vision analysis and a semantic cache. RefreshAsync has to run first,
 * as CreateAsync does, to set the area and screenshot that the other members read. OCR starts when
 * a refresh takes a screenshot that differs from the previous one. The native scrape, the analysis
 * and the semantic cache start on first request, and later callers share them. Cleanup, which
 * Dispose also runs, cancels the running scrapes, drops the cached results and disposes the
 * screenshot.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using UiPath.Shared.Anchor2;
using UiPath.Shared.Recorder.Extensions;
using UiPath.UIAutomationNext.Contracts;
using UiPath.UIAutomationNext.Exceptions;
using UiPath.UIAutomationNext.Enums;
using UiPath.UIAutomationNext.Extensions;
using UiPath.UIAutomationNext.Models.CV;
using UiPath.UIAutomationNext.Services;
using UiPath.Vision.OCR;

namespace UiPath.UIAutomationNext.Models
{
    internal sealed class SessionDataApplicationCache : IApplicationCache, ILazySearchCache, IDisposable
    {
        private readonly ISelectionService _selectionService;
        private readonly UiPath.Semantic.Activities.Services.Contracts.ISemanticRuntimeService _semanticRuntimeService;

        /// <summary>
        /// OCR and native scrape tasks, each paired with the token source that cancels it. A null
        /// native source makes the next native request start a new scrape.
        /// </summary>
        private Task<ScrapeResultModel> _refreshOcrTask;
        private Task<ScrapeResultModel> _refreshNativeTask;

        private CancellationTokenSource _refreshOcrTokenSource;
        private CancellationTokenSource _refreshNativeTokenSource;

        /// <summary>
        /// The engine passed to every computer vision request. Only CreateAsync sets it; otherwise
        /// it is null.
        /// </summary>
        private OCREngineData _ocrEngine;
        /// <summary>
        /// The pending or finished analysis of the screenshot. It is null until one is requested,
        /// and again after a clear or Cleanup.
        /// </summary>
        private Task<CVRuntimeCache> _computerVisionTask;

        public SessionDataApplicationCache(ISelectionService selectionService, UiPath.Semantic.Activities.Services.Contracts.ISemanticRuntimeService semanticRuntimeService = null)
        {
            _selectionService = selectionService;
            _semanticRuntimeService = semanticRuntimeService;
        }

        /// <summary>
        /// A cache of the application, with its screenshot taken and its OCR started; computer
        /// vision reads the screenshot with the OCR engine given.
        /// </summary>
        public static async Task<SessionDataApplicationCache> CreateAsync(ISelectionService selectionService, IUiNodeX application, OCREngineData ocrEngine)
        {
            // Any failure of the first refresh, such as an empty application area, is thrown from
            // here.
            var cache = new SessionDataApplicationCache(selectionService) { _ocrEngine = ocrEngine };
            await cache.RefreshAsync(application, refreshOcr: true, CancellationToken.None);
            return cache;
        }

        public IUiNodeX Application { get; set; }

        public Rectangle ApplicationArea { get; set; }

        public Image ApplicationScreenshot { get; set; }

        public bool IsInitialized { get; private set; }

        public Task RefreshAsync(IUiNodeX application, bool refreshOcr, CancellationToken token)
        {
            // Task.Run unwraps the task that the lambda returns, so the exception created below
            // faults the returned task. The token only prevents the work from starting.
            return Task.Run(() =>
            {
                // Application is replaced even when the area check below then fails.
                Application = application;
                ApplicationArea = _selectionService.GetPosition(application) ?? Rectangle.Empty;
                if (ApplicationArea == Rectangle.Empty)
                {
                    return Task.FromException(new UiAutomationException(Properties.UiPath_UIAutomationNext.OpenApplicationError));
                }

                var screenshot = _selectionService.GetScreenshot(ApplicationArea);

                // Take a similarity of 0.97: OCR is not restarted, and the earlier OCR result is
                // kept for the new image.
                if (refreshOcr && IsRefreshRequired(screenshot))
                {
                    // Cleanup runs before the new screenshot is stored, so it disposes only the
                    // old one and cancels the scrapes that read it.
                    Cleanup();
                    ApplicationScreenshot = screenshot;
                    _refreshOcrTokenSource = new CancellationTokenSource();
                    _refreshOcrTask = RefreshOcrAsync(ApplicationScreenshot, _refreshOcrTokenSource.Token);
                }
                else
                {
                    // When OCR was not requested or the screen barely changed, only the image is
                    // swapped, and the earlier results stay current.
                    ApplicationScreenshot?.Dispose();
                    ApplicationScreenshot = screenshot;
                }

                // Set even when the screenshot is unchanged; it is never cleared.
                IsInitialized = true;
                return Task.CompletedTask;
            }, token);
        }

        /// <summary>
        /// True before the first refresh and after Cleanup.
        /// </summary>
        public bool IsDirty => ApplicationScreenshot == null;

        public async Task RefreshAsync(bool refreshScreenshot, SelectionActivityType activityType, CancellationToken token)
        {
            // Nothing is refreshed unless a new screenshot is requested or none is held.
            if (!refreshScreenshot && !IsDirty)
            {
                return;
            }

            await RefreshAsync(Application, refreshOcr: true, token);

            // A result of the old screenshot no longer fits; it is analysed again only when one
            // was asked for before.
            if (_computerVisionTask != null)
            {
                // If the new screenshot differed enough, Cleanup has already cleared the task and
                // no analysis restarts here. Otherwise the analysis of the old screenshot is
                // replaced, without waiting, by one of the new screenshot.
                ClearCVCache();
                TaskExtensions.DoNotAwait(GetComputerVisionResultAsync(CvRefreshType.Init, activityType, token));
            }
        }

        /// <summary>
        /// Only a successfully finished analysis counts; a pending, failed or cancelled one gives
        /// null.
        /// </summary>
        public CVRuntimeCache CVCache => _computerVisionTask?.Status == TaskStatus.RanToCompletion ? _computerVisionTask.Result : null;

        public Task<CVRuntimeCache> GetComputerVisionResultAsync(CvRefreshType refreshType, SelectionActivityType activityType, CancellationToken token)
        {
            // Init and ReloadCachedResult reuse a task that already exists. Every other refresh
            // type starts a new analysis whenever a screenshot is held.
            var isKept = refreshType is CvRefreshType.Init or CvRefreshType.ReloadCachedResult;
            if ((_computerVisionTask == null || !isKept) && ApplicationScreenshot != null)
            {
                // The analysis reads a clone, so that a refresh may dispose the screenshot meanwhile.
                var image = (Image)ApplicationScreenshot.Clone();
                _computerVisionTask = AnalyseAsync(new CVRuntimeRequest
                {
                    // Scraping reads tables, other activities the elements and their text.
                    AnalysisType = activityType == SelectionActivityType.Scraping ? CvAnalysisType.All : CvAnalysisType.OcrAndElementDetection,
                    CacheMatching = refreshType == CvRefreshType.DoNotCheckCache ? CacheMatchingMode.DifferentImage : CacheMatchingMode.CacheContains,
                    Image = image,
                    OCREngine = _ocrEngine,
                }, token);
            }

            // Without a screenshot and without an earlier task, the result is an already completed
            // null.
            return _computerVisionTask ?? Task.FromResult<CVRuntimeCache>(null);
        }

        /// <summary>
        /// Drops the computer vision result, so that the next one is analysed anew.
        /// </summary>
        public void ClearCVCache()
        {
            _computerVisionTask = null;
        }

        public Task<Image> GetApplicationScreenshotAsync()
        {
            // Returns the cache's own image, not a copy; the next changing refresh or Cleanup
            // disposes it.
            return Task.FromResult(ApplicationScreenshot);
        }

        public Task<ScrapeResultModel> GetOcrResultAsync()
        {
            // Null when no OCR was ever started. After Cleanup the last task remains, and once
            // cancelled it may end with null.
            return _refreshOcrTask;
        }

        public Task<ScrapeResultModel> GetNativeScrapingResultAsync()
        {
            // The scrape starts once and is shared until Cleanup or a forced refresh clears its
            // source.
            if (_refreshNativeTokenSource == null)
            {
                _refreshNativeTokenSource = new CancellationTokenSource();
                _refreshNativeTask = RefreshNativeAsync(_refreshNativeTokenSource.Token);
            }

            return _refreshNativeTask;
        }

        public ISemanticCache SemanticCache { get; private set; }

        /// <summary>
        /// The semantic elements of the application, read once and again when asked; none without a
        /// semantic runtime.
        /// </summary>
        public async Task<ISemanticCache> GetSemanticResultAsync(bool refresh, CancellationToken token)
        {
            if ((refresh || SemanticCache is null) && _semanticRuntimeService != null)
            {
                // Reads the elements of the current Application; without a runtime service, the
                // cached value, possibly null, is returned unchanged.
                SemanticCache = await _semanticRuntimeService.GetSemanticCacheAsync(Application, token);
            }

            return SemanticCache;
        }

        /// <summary>
        /// False while the scrape is running or after it fails, and when no scrape was ever
        /// started.
        /// </summary>
        public bool IsNativeScrapingLoaded => _refreshNativeTask?.Status == TaskStatus.RanToCompletion;

        /// <summary>
        /// The shared native scrape, started again when asked; the token ends only the caller's wait.
        /// </summary>
        public Task<ScrapeResultModel> GetNativeScrapingResultAsync(bool forceRefresh, CancellationToken token)
        {
            if (forceRefresh)
            {
                // The cancel is not awaited. The old scrape's task ends with null once its token
                // is seen, and the call below starts a new scrape.
                _refreshNativeTokenSource?.CancelAsync();
                _refreshNativeTokenSource = null;
            }

            var scrape = GetNativeScrapingResultAsync();
            // ContinueWith passes the finished scrape through, and Unwrap returns its result. If
            // the token is cancelled first, the returned task is cancelled while the shared scrape
            // keeps running.
            return token.CanBeCanceled ? scrape.ContinueWith(t => t, token, TaskContinuationOptions.None, TaskScheduler.Default).Unwrap() : scrape;
        }

        public async Task<ScrapeResultModel> ScrapeAsync(Rectangle clientRegion)
        {
            // If no OCR refresh has ever been started, the task is null and there is no result.
            var scrapeInfos = _refreshOcrTask == null ? null : await _refreshOcrTask;
            if (scrapeInfos == null)
            {
                return null;
            }

            // A word is kept when at least 90% of its area lies inside the region. A 10x10 word
            // with 90 pixels inside is kept; one with 89 pixels inside is dropped.
            var words = scrapeInfos.Infos.Where(i => i.Region.Overlaps(clientRegion, ratio: 0.9)).ToList();
            var text = string.Empty;
            if (words.Count > 0)
            {
                // The kept words are joined into one text by their regions.
                text = OCRHelper.FormatText(words.Select(w => new System.Collections.Generic.KeyValuePair<Rectangle, string>(w.Region, w.Text)));
            }

            return new ScrapeResultModel(text, words);
        }

        public Task<Image> GetScreenshotAsync(Rectangle clientRegion)
        {
            // Precondition: a screenshot is held. The region is clipped to the image: on an
            // 800x600 screenshot, (750,580,100,50) becomes (750,580,50,20). A region that lies
            // fully outside the image gives null.
            clientRegion.Intersect(new Rectangle(0, 0, ApplicationScreenshot.Width, ApplicationScreenshot.Height));
            if (clientRegion == Rectangle.Empty)
            {
                return Task.FromResult<Image>(null);
            }

            // A new bitmap that the caller owns.
            var img = new Bitmap(clientRegion.Width, clientRegion.Height, PixelFormat.Format32bppArgb);

            using (var graphics = Graphics.FromImage(img))
            {
                // Copies the clipped pixels one to one into the top-left corner of the new bitmap.
                graphics.DrawImage(ApplicationScreenshot, new Rectangle(0, 0, img.Width, img.Height), clientRegion, GraphicsUnit.Pixel);
            }

            return Task.FromResult<Image>(img);
        }

        public void Dispose()
        {
            Cleanup();
        }

        private async Task<ScrapeResultModel> RefreshOcrAsync(Image applicationScreenshot, CancellationToken token)
        {
            if (applicationScreenshot == null)
            {
                return null;
            }

            // The OCR reads a clone taken before its first await, so Cleanup may dispose the
            // screenshot while the OCR runs.
            using (var ocrImage = (Image)applicationScreenshot.Clone())
            {
                var ret = await _selectionService.ScrapeAsync(ocrImage, token);
                if (token.IsCancellationRequested)
                {
                    return null;
                }

                return ret;
            }
        }

        private async Task<CVRuntimeCache> AnalyseAsync(CVRuntimeRequest request, CancellationToken token)
        {
            // The cloned image is disposed once the analysis ends, whether it succeeds or fails.
            using (request.Image)
            {
                return await _selectionService.GetComputerVisionResultAsync(request, token);
            }
        }

        private async Task<ScrapeResultModel> RefreshNativeAsync(CancellationToken token)
        {
            // Reads the Application that is current when the scrape starts.
            var nativeScrape = await _selectionService.ScrapeNativeAsync(Application, token);
            if (token.IsCancellationRequested || nativeScrape is null)
            {
                return null;
            }

            // Native regions are moved into client coordinates: with the area at (100,50), a
            // region at (130,80) becomes (30,30).
            var offset = new Point(-ApplicationArea.X, -ApplicationArea.Y);

            nativeScrape.Infos.ForEach(i => i.Offset(offset));

            return nativeScrape;
        }

        private bool IsRefreshRequired(Bitmap newAppScreenshot)
        {
            if (ApplicationScreenshot == null)
            {
                return true;
            }

            // A similarity of 0.95 or less counts as a change. For example, 0.9 starts a new OCR
            // and 0.97 keeps the old one.
            var similarity = _selectionService.CompareImages((ApplicationScreenshot as Bitmap), newAppScreenshot);

            if (similarity <= 0.95)
            {
                return true;
            }

            return false;
        }

        private void Cleanup()
        {
            // The sources are cancelled without awaiting and are not disposed. Clearing the native
            // source makes the next native request start a new scrape.
            _refreshOcrTokenSource?.CancelAsync();
            _refreshOcrTokenSource = null;

            _refreshNativeTokenSource?.CancelAsync();
            _refreshNativeTokenSource = null;
            // These results belong to the screenshot being dropped, so the next request computes
            // them again.
            SemanticCache = null;
            _computerVisionTask = null;

            // Disposed last, after the tasks that read it have been cancelled and the references
            // to them dropped.
            ApplicationScreenshot?.Dispose();
            ApplicationScreenshot = null;
        }
    }
}
