/*
 * Builds a DOM of a UI node, optionally using a computer-vision screenshot, and returns it with
 * the page URL and title. The selector overload first resolves a node, waiting for interactive
 * readiness for up to 30 seconds, then delegates to the node overload. The node overload runs
 * inside an operation context scope tagged with the caller's consumer. It reads the browser type
 * and may take a screenshot between caller callbacks. It then asks the DOM extractor for a schema
 * and maps its raw elements into DOMElement values. Any failure is traced and rethrown.
 */
using System;
using System.Diagnostics;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using UiPath.Semantic.Activities.Enums;
using UiPath.Semantic.Activities.Extensions;
using UiPath.Semantic.Activities.Contracts.Models;
using UiPath.Semantic.Activities.Models;
using UiPath.Semantic.Activities.Services.Contracts;
using UiPath.UIAutomationNext.Contracts;
using UiPath.UIAutomationNext.Enums;
using UiPath.UIAutomationNext.Extensions;
using UiPath.UIAutomationNext.Logger;
using UiPath.UIAutomationNext.Models;
using IScreenshotService = UiPath.Semantic.Activities.Services.Contracts.IScreenshotService;

namespace UiPath.Semantic.Activities.Contracts.Services
{
    internal class ExtractorService : IExtractorService, IServiceWithLogger
    {
        private readonly IDOMExtractorService _domExtractorService;
        private readonly IDriverAsyncService _driverAsyncService;
        private readonly IUiSystemService _uiSystemService;
        private readonly IScreenshotService _screenshotService;
        private readonly IOperationContextService _contextService;

        public ExtractorService(IDOMExtractorService domExtractorService,IDriverAsyncService driverAsyncService,IScreenshotService screenshotService,IUiSystemService uiSystemService,IOperationContextService contextService,ITaggedLoggerFactory loggerFactory)
        {
            _domExtractorService = domExtractorService;
            _driverAsyncService = driverAsyncService;
            _uiSystemService = uiSystemService;
            _screenshotService = screenshotService;
            _contextService = contextService;

            // The logger is created for this type.
            Logger = loggerFactory.Create<ExtractorService>();
        }

        public ITaggedLogger Logger { get; }

        public async Task<DOM> ExtractDOMAsync(IUiNodeX node,ExtractOptions options,CancellationToken token)
        {
            // A null options object also fails here, because the null-conditional access yields
            // null, which counts as blank.
            if(string.IsNullOrWhiteSpace(options?.Consumer))
                throw new ArgumentException("ExtractOptions.Consumer is mandatory; please set it accordingly (eg. Jarvis, Wingman)");

            // The context scope is disposed on every exit, including after the rethrow below.
            using var _ = _contextService.CreateScope();

            try
            {
                // The consumer is set before any driver call so that later work runs under it.
                _.Context.Consumer = options.Consumer;

                var browserType = await _driverAsyncService.GetBrowserTypeAsync(node);

                // The WebView2 system setting is changed only when the caller supplies a value.
                if(options.EnableWebView2 is not null)
                    _uiSystemService.UpdateSystemSetting(options.EnableWebView2);

                //generic case - we made a callback that supports everything
                if(options.EnableCV && options.PrepareForScreenshotAsync is not null)
                    await options.PrepareForScreenshotAsync();

                // Without CV, result stays null, so the indicate data gets no image and an empty
                // area.
                using var result = options.EnableCV
                    ? await _screenshotService.TakeScreenshotAsync(new TakeScreenshotRequest()
                    {
                        Node = node,
                        IsBrowser = browserType != NBrowserType.None,
                    })
                    : null;

                // This callback runs after the screenshot and before extraction. It is skipped if
                // taking the screenshot throws.
                if(options.EnableCV && options.AfterScreenshotAsync is not null)
                    await options.AfterScreenshotAsync();

                // EnableAutoAnchors drives both the auto and the geometric anchors.
                var schema = await _domExtractorService.GetSchemaAsync(new ExtractDOMRequest()
                {
                    IndicateData = new()
                    {
                        Node = node,
                        BrowserType = browserType,
                        ImageBase64 = result?.Image?.ToBase64(),
                        ImageArea = result?.ScreenshotArea ?? System.Drawing.Rectangle.Empty,
                    },

                    ExtractCVTables = false, //placeholder
                    ExtractFrameworkTables = false, //placeholder
                },new DOMSettings()
                {                    
                    EnableAutoAnchors = options.EnableAutoAnchors,
                    EnableGeometricAnchors = options.EnableAutoAnchors,
                    WebAttributes = options.WebAttributes,
                    EnableFullExtraction = true, //placeholder
                    EnableCVElementDetection = options.EnableCV,
                    EnableDOMRelationsAnchors = options.EnableCVAnchors,
                    EnableGroups = options.EnableGroups,
                    HighlightElements = true, //placeholder
                },token);


                // A URL is queried only for browser nodes; desktop nodes get null.
                var url = browserType != NBrowserType.None
                        ? await _driverAsyncService.GetAttributeAsync<string>(node,UiNodeAttribute.Url)
                        : null;

                var title = await _driverAsyncService.GetAttributeAsync<string>(node,UiNodeAttribute.Title);

                // Only DOMRawUiNodeElement entries become elements; a null schema or RawElements
                // yields an empty array.
                return new()
                {
                    RawDOM = schema!,
                    Url = url,
                    Title = title,

                    Elements = schema?.RawElements?
                        .OfType<DOMRawUiNodeElement>()
                        .Select(e => e.ToDOMElement())
                        .ToArray() ?? Array.Empty<DOMElement>(),
                };

            }
            catch(Exception e)
            {
                // The error is traced before being rethrown with its original stack.
                e.Trace(TraceEventType.Error);

                throw;
            }
        }

        /// <summary>
        /// Node lookup uses a fixed 30-second timeout before extraction starts.
        /// </summary>
        public async Task<DOM> ExtractDOMAsync(string selector,ExtractOptions options,CancellationToken token)
        {
            var node = await _driverAsyncService.FindNodeAsync(new FindBySelectorRequest()
            {
                Selector = selector,
                WaitForReady = NWaitForReady.Interactive,
                Timeout = 30.0.SecondsToMilliseconds(),
            },token);

            return await ExtractDOMAsync(node,options,token);
        }
    }
}
