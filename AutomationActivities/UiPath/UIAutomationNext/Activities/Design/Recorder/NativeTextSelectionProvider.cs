/*
 * Resolves native (non-OCR) text for the recorder by reading word infos from an application
 * cache's native scraping result, where each word has absolute and client regions. A point or area
 * is first resolved to an application and window. The window's cache comes from the selection
 * session data, and its scraping result is then searched for the word under the point or the words
 * inside an area. For whole-context scraping, every eligible window across all applications is
 * processed one after another. A single 30-second timer is shared by all windows, and a timeout
 * only shows a toast.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Text;
using System.Threading;
using System.Threading.Tasks;

using UiPath.Shared.Recorder;
using UiPath.Shared.Recorder.Design.Contracts;
using UiPath.Shared.Recorder.Enums;
using UiPath.UIAutomationNext.Activities.Design.Recorder.Contracts;
using UiPath.UIAutomationNext.Activities.Design.Recorder.Extensions;
using UiPath.UIAutomationNext.Contracts;
using UiPath.UIAutomationNext.Enums;
using UiPath.UIAutomationNext.Extensions;
using UiPath.UIAutomationNext.Models;
using UiPath.UIAutomationNext.Properties;
using UiPath.UIAutomationNext.Recorder;
using UiPath.UIAutomationNext.Recorder.Contracts;

namespace UiPath.UIAutomationNext.Activities.Design.Recorder
{
    internal class NativeTextSelectionProvider : INativeTextSelectionProvider
    {
        /// <summary>
        /// Returns null at each step that cannot proceed: no applications, no window under the
        /// point, no cache, or no word containing the point. Otherwise it wraps the word as a
        /// successful DriverNativeTextElement inside a Valid ElementInfo, rendered from its
        /// selection result.
        /// </summary>
        public async Task<IElementInfo> GetElementAtPositionAsync(
            ElementType elementType,
            Point point,
            ISelectionContext context,
            IProgressCallback callback,
            IDriverDescriptorProvider provider,
            CancellationToken token)
        {
            // Without any applications there is nothing to resolve the point against.
            if (context.Applications.Count == 0)
            {
                return null;
            }

            IDescriptorElement appDescriptor = SelectionProviderHelper.GetApplicationFromPoint(context, point);
            IUiNodeX window = await SelectionProviderHelper.GetWindowAsync(point, appDescriptor, callback, provider, token);
            if (window == null)
            {
                return null;
            }

            IApplicationCache appCache = await provider.SelectionSessionData.GetOrAddApplicationCacheAsync(window);
            if (appCache == null)
            {
                return null;
            }

            WordInfoModel wordInfo = await GetWordAtPositionAsync(point, appCache, token);
            if (wordInfo == null)
            {
                return null;
            }

            var result = new DriverNativeTextElement(appCache.Application, SelectionResultCode.Success, wordInfo);
            return new ElementInfo(
                appDescriptor,
                result,
                elementType,
                ElementStatus.Valid,
                result.SelectionResult.GetElementRendering());
        }

        /// <summary>
        /// Shows a loading toast, scrapes every window, and returns the total number of word infos,
        /// or 0 if results are null. For example, two windows with 5 and 7 infos give 12.
        /// </summary>
        public async Task<int> EnsureNativeScrapingAsync(
            ISelectionContext context,
            IProgressCallback callback,
            ISelectionSessionData sessionData,
            bool forceRefresh,
            CancellationToken token)
        {
            callback?.ShowToast(UiPath_UIAutomationNext.LoadingNativeScraping);
            IEnumerable<ScrapeResultModel> scrapeResults = await GetAllNativeTextResultsAsync(context, callback, sessionData, forceRefresh, token);
            return scrapeResults?.Sum(s => s.Infos.Count) ?? 0;
        }

        /// <summary>
        /// For each application descriptor, only the topmost window is scraped when one exists,
        /// otherwise all of its windows. Minimized windows, windows without a cache and results
        /// with no infos are skipped. Windows are awaited one at a time in order.
        /// </summary>
        public async Task<IEnumerable<ScrapeResultModel>> GetAllNativeTextResultsAsync(
            ISelectionContext context,
            IProgressCallback callback,
            ISelectionSessionData sessionData,
            bool forceRefresh,
            CancellationToken token)
        {
            var results = new List<ScrapeResultModel>();
            // One timer is started before the loop and shared by all windows. Once it has
            // completed, either by elapsing or by cancellation, later windows no longer race
            // against it.
            var timeoutTask = Task.Delay(30000, token);

            // Tracks whether a fresh scrape has already run, so the 100 ms pause goes only between
            // fresh scrapes and never before the first one.
            bool isFirstWindow = true;

            foreach (var app in context.Applications.OfType<IApplicationDescriptorElement>())
            {
                if (app.ApplicationWindows == null)
                {
                    continue;
                }

                var windowsToScrape = new List<IApplicationWindow>();

                if (app.ApplicationWindows.TopMost is { } topMostWindow)
                {
                    windowsToScrape.Add(topMostWindow);
                }
                else
                {
                    windowsToScrape.AddRange(app.ApplicationWindows.Windows);
                }

                foreach (var window in windowsToScrape)
                {
                    if (window.IsMinimized)
                    {
                        continue;
                    }

                    var appCache = await sessionData.GetOrAddApplicationCacheAsync(window.NodeX?.UiNodeX);
                    if (appCache == null)
                    {
                        continue;
                    }

                    // A scrape counts as fresh when it is forced or not yet loaded. Cached results
                    // neither wait nor clear the first-window flag.
                    if (forceRefresh || !appCache.IsNativeScrapingLoaded)
                    {
                        if (!isFirstWindow)
                        {
                            await Task.Delay(100, token);
                        }
                        isFirstWindow = false;
                    }

                    // Started before the race, so the timeout only decides whether a toast
                    // appears; the scrape itself is still awaited to completion below.
                    var scrapingTask = appCache.GetNativeScrapingResultAsync(forceRefresh, token);

                    if (!timeoutTask.IsCompleted)
                    {
                        // If the timer wins, the user sees a toast, but execution still waits for
                        // this window's scrape.
                        var completedTask = await Task.WhenAny(timeoutTask, scrapingTask);
                        if (completedTask == timeoutTask)
                        {
                            callback?.ShowToast(UiPath_UIAutomationNext.NativeScrapingTimeoutMessage);
                        }
                    }

                    // Awaited whatever the race outcome, so a scrape longer than 30 seconds still
                    // delays the return.
                    var scrapeResult = await scrapingTask;

                    if (scrapeResult != null && scrapeResult.Infos.Count > 0)
                    {
                        results.Add(scrapeResult);
                    }

                    // Cancellation is checked after each window, and the results gathered so far
                    // are returned instead of being discarded.
                    if (token.IsCancellationRequested)
                    {
                        return results;
                    }
                }
            }

            return results;
        }

        /// <summary>
        /// Works only when the original element is a target descriptor. It reads the application's
        /// cached scraping result without forcing a refresh, and returns null when there is no
        /// cache, no words, or no word in the area.
        /// </summary>
        public async Task<WordInfoModel> GetTextByAreaAsync(IElementInfo original, RectangleF area, IDriverDescriptorProvider provider, CancellationToken token)
        {
            IDescriptorElement baseElement = original.Element;
            if (baseElement is not ITargetDescriptorElement asDescriptor)
            {
                return null;
            }

            var nodeX = (original.Application as IApplicationDescriptorElement)?.NodeX;
            var applicationCache = await provider.SelectionSessionData.GetOrAddApplicationCacheAsync(nodeX);
            if (applicationCache == null)
            {
                return null;
            }

            var textResults = await applicationCache.GetNativeScrapingResultAsync(false, token);
            if (textResults == null || textResults.Infos.Count == 0)
            {
                return null;
            }

            // Keeps the area's horizontal extent but takes the vertical band from the target's
            // region. For example, an area at X 100 with width 50, and a region at Y 200 with
            // height 20, give a reference area of (100, 200, 50, 20).
            var refArea = area with { Y = asDescriptor.Region.Y, Height = asDescriptor.Region.Height };
            // Sorting by left edge puts the joined text in reading order and makes the first and
            // last entries the outer words used for the bounds.
            var infos = textResults.Infos.Where(i => SelectionProviderHelper.IsInArea(refArea, i.AbsoluteRegion))
                .OrderBy(i => i.AbsoluteRegion.Left)
                .ToArray();

            if (infos.Length < 1)
            {
                return null;
            }

            // Both regions run from the first word's top-left corner to the last word's
            // bottom-right corner, computed separately in absolute and client coordinates.
            return new WordInfoModel(JoinTexts(infos))
            {
                AbsoluteRegion = infos[0].AbsoluteRegion.Location
                    .RectangleTo(infos[^1].AbsoluteRegion.BottomRight()),
                ClientRegion = infos[0].ClientRegion.Location
                    .RectangleTo(infos[^1].ClientRegion.BottomRight())
            };
        }

        /// <summary>
        /// Returns null for null or empty input. A space is inserted only where one word's right
        /// edge does not equal the next word's left edge. For example, "Hello" ending at 50
        /// followed by "World" starting at 50 gives "HelloWorld", while a start at 54 gives "Hello
        /// World".
        /// </summary>
        private static string JoinTexts(WordInfoModel[] texts)
        {
            if (texts == null || texts.Length == 0)
            {
                return null;
            }

            var builder = new StringBuilder(texts[0].Text);

            for (int i = 1; i < texts.Length; i++)
            {
                // ensure space if the words are not connected
                if (texts[i - 1].AbsoluteRegion.Right != texts[i].AbsoluteRegion.Left)
                {
                    builder.Append(' ');
                }
                builder.Append(texts[i].Text);
            }

            return builder.ToString();
        }

        /// <summary>
        /// Reads the cached scraping result without forcing a refresh and returns the first word
        /// whose absolute region contains the point, or null.
        /// </summary>
        private static async Task<WordInfoModel> GetWordAtPositionAsync(Point point, IApplicationCache applicationCache, CancellationToken token)
        {
            if (applicationCache == null)
            {
                return null;
            }

            ScrapeResultModel textResults = await applicationCache.GetNativeScrapingResultAsync(false, token);
            if (textResults == null || textResults.Infos.Count == 0)
            {
                return null;
            }

            return textResults.Infos.FirstOrDefault(w => w.AbsoluteRegion.Contains(point));
        }

        /// <summary>
        /// Builds a small area from the point with ToRectangleF(6, 6), shifts it by -3 on each
        /// axis, and returns the first application that contains it, or null.
        /// </summary>
        private static IDescriptorElement GetApp(Point point, ISelectionContext context)
        {
            var refArea = point.ToRectangleF(6, 6);
            refArea.Offset(-3, -3);
            return context.Applications.FirstOrDefault(a => a.Contains(refArea));
        }

        /// <summary>
        /// A topmost window takes priority. If the point lies outside it, the method returns null
        /// instead of trying the other windows.
        /// </summary>
        private static async Task<IUiNodeX> GetWindowAsync(Point point, IDescriptorElement app, IProgressCallback callback, IDriverDescriptorProvider provider, CancellationToken token)
        {
            IUiNodeX result = null;
            // when obtain selection from xaml we don't have UiNodeX
            if (app is not IApplicationDescriptorElement appDescriptor)
            {
                return null;
            }

            // Null-conditional access allows ApplicationWindows or TopMost to be absent, in which
            // case the window list is searched instead.
            IUiNodeXWithPosition topMostWindow = appDescriptor.ApplicationWindows?.TopMost?.NodeX;
            if (topMostWindow != null)
            {
                if (!topMostWindow.AbsoluteRegion.Contains(point))
                {
                    return null; // case where the mouse moved outside of topmost window
                }

                result = topMostWindow.UiNodeX;
            }

            if (result == null)
            {
                // Only non-minimized windows whose absolute region contains the point are
                // candidates.
                var windows = appDescriptor.ApplicationWindows.Windows.Where(
                    w => w.IsMinimized == false && w.NodeX.AbsoluteRegion.Contains(point)).ToArray();

                if (windows.Length == 0)
                {
                    return null;
                }

                // When several windows overlap at the point, the selection provider is asked for
                // the topmost node there, skipping any window handles in the command parameters.
                // Any failure response yields null.
                if (windows.LongLength > 1)
                {
                    // when the hovered window is not the app window but something else (a combo box, a menu)
                    // we need to get the hovered window before obtaining the native scrape so we can
                    // select the correct word from the screen capture..
                    var request = new NodeAtPositionRequest
                    {
                        Point = point,
                        Strategy = provider.Strategy,
                        SelectionType = SelectionType.Topmost,
                        IgnoredWindowsHandles = callback?.GetCommandParameters()?.IgnoredWindowsHandles
                    };
                    var response = await provider.SelectionProvider.GetNodeAtPositionAsync(request, token);

                    if (response != null && response.ResultCode == SelectionResultCode.Success)
                    {
                        result = response.Node;
                    }
                    else
                    {
                        return null;
                    }
                }
                else
                {
                    // most common case (single window in the level) use the correct window
                    result = windows[0]?.NodeX?.UiNodeX;
                }
            }

            return result;
        }
    }
}
