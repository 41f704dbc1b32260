/*
 * Selects a dropdown item in non-browser targets using screenshots and OCR. TryVisionGetItemsAsync
 * hovers the target, captures it, opens the dropdown and captures it again. It then has the two
 * images turned into an options area and runs OCR on that crop. GetVisionItemToSelectAsync asks
 * the text matching service which OCR text fits the field, and it turns that word's box into a
 * clipped node that SelectItemAsync clicks. HTTP service errors map to ServiceUnavailable, a
 * missing dropdown, area, OCR result or match yields Fail, and focus is cleared once the attempt
 * returns.
 */
using System;
using System.Drawing;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using UiPath.Semantic.Activities.Execution.Engine.Contracts;
using UiPath.Semantic.Activities.Execution.Services.Contracts;
using UiPath.Semantic.Activities.Exceptions;
using UiPath.Semantic.Activities.Extensions;
using UiPath.Semantic.Activities.Models;
using UiPath.Semantic.Activities.Services;
using UiPath.Semantic.Activities.Services.Contracts;
using UiPath.Shared.Text;
using UiPath.UIAutomationNext;
using UiPath.UIAutomationNext.Contracts;
using UiPath.UIAutomationNext.Contracts.ActivityActions;
using UiPath.UIAutomationNext.Exceptions;
using UiPath.UIAutomationNext.Extensions;
using UiPath.UIAutomationNext.Logger;
using UiPath.UIAutomationNext.Utils;

namespace UiPath.Semantic.Activities.Execution.Strategies;

[ExecutionStrategy("VisionSelectItemStrategy.V1")]
internal class VisionSelectItemStrategy : BaseStrategy
{
    private readonly ICVExtractorService _cvExtractorService;
    private readonly IDropDownDetectionService _dropDownDetectionService;
    private readonly IImageService _imageService;
    private readonly IExecutionActionService _executionActionService;
    private readonly IExecutionUtilsService _executionUtilsService;
    private readonly IDriverService _driverService;
    private readonly ITextItemMatchingService _textMatchingService;
    private readonly IActivityActionService _activityActionService;
    private readonly IConfigService _configService;
    private readonly ITaggedLogger _logger;

    public VisionSelectItemStrategy(
        ICVExtractorService cvExtractorService,
        IDropDownDetectionService dropDownDetectionService,
        IImageService imageService,
        IExecutionActionService executionActionService,
        IExecutionUtilsService executionUtilsService,
        IDriverService driverService,
        IActivityActionService activityActionService,
        ITextItemMatchingService textMatchingService,
        IConfigService configService,
        ITaggedLoggerFactory factory,
        IExecutionInteractionService executionInteractionService,
        IDOMExtractLiveValueService liveValueService
    ) : base(executionActionService, executionInteractionService, liveValueService)
    {
        _cvExtractorService = cvExtractorService;
        _dropDownDetectionService = dropDownDetectionService;
        _imageService = imageService;
        _executionActionService = executionActionService;
        _executionUtilsService = executionUtilsService;
        _driverService = driverService;
        _activityActionService = activityActionService;
        _textMatchingService = textMatchingService;
        _configService = configService;
        // TryCreate writes the logger into the readonly field through the ref parameter, which is
        // allowed inside the constructor.
        factory.TryCreate(nameof(VisionSelectItemStrategy), ref _logger);
    }

    protected override async Task<SemanticResultCode> ExecuteAsyncInternal(IExecutionContext context, CancellationToken token)
    {
        // Browser contexts are refused with Fail.
        if (context.IsBrowser)
        {
            return SemanticResultCode.Fail;
        }

        var resultCode = await TrySelectItemAsync(context, token);

        // Focus is cleared whether the selection succeeded or failed, but not when an exception
        // escapes TrySelectItemAsync.
        await _executionActionService.TryClearFocusAsync(context, token);

        return resultCode;
    }

    private async Task<SemanticResultCode> TrySelectItemAsync(IExecutionContext context, CancellationToken token)
    {
        try
        {
            return await SelectItemAsync(context, token) ? SemanticResultCode.Success : SemanticResultCode.Fail;
        }
        catch (HttpServiceException)
        {
            return SemanticResultCode.ServiceUnavailable;
        }
    }

    private async Task<bool> SelectItemAsync(IExecutionContext context, CancellationToken token)
    {
        var dropDownResult = await TryVisionGetItemsAsync(context, token);
        // Cancellation between stages becomes a plain false rather than an exception.
        if (token.IsCancellationRequested)
        {
            return false;
        }
        if (dropDownResult == null)
        {
            return false;
        }

        var rawResult = await GetVisionItemToSelectAsync(context, dropDownResult, token);
        if (token.IsCancellationRequested)
        {
            return false;
        }
        if (rawResult == null)
        {
            return false;
        }

        // Clicks the node clipped to the matched word, using the context's input method.
        return await _executionActionService.ClickAsync(rawResult, context.InputMethod, token);
    }
    private async Task<IUiNodeX> GetVisionItemToSelectAsync(IExecutionContext context, VisionDropDownDetectionResult result, CancellationToken token)
    {
        if (result is null || result.Items.IsNullOrEmpty())
        {
            return null;
        }

        // The matcher chooses among the OCR item texts; an empty or whitespace answer means that
        // no item fits and nothing is clicked.
        var targetValue = await _textMatchingService.GetSemanticMatchAsync(context.CreateValueMatchingRequest(result.Items), token);

        if (string.IsNullOrWhiteSpace(targetValue))
        {
            return null;
        }

        // Looks up the first word whose text equals the matched item, since Items drops whitespace
        // entries and so does not index WordsInfo; a value matching no word yields no node.
        var wordInfo = result.WordsInfo.FirstOrDefault(w => w.Text == targetValue);
        if (wordInfo == null)
        {
            return null;
        }
        var area = wordInfo.Area;
        // Shifts the word box by the options area's screen location to get screen coordinates; for
        // example, a word at (10,40) in an area at (300,200) lands at (310,240).
        area.Offset(result.OptionsAreaOnScreen.Location);

        // A fresh node is cloned and clipped to the word box, giving a click target for just that
        // word.
        var clone = _driverService.GetNewNode();
        return GetUiNodeXFromRegion(clone, area);
    }
    private async Task<VisionDropDownDetectionResult> TryVisionGetItemsAsync(IExecutionContext context, CancellationToken token)
    {
        // Declared outside the try so that finally can dispose whichever bitmaps were created, on
        // every exit path.
        Bitmap imgBefore = null;
        Bitmap imgAfter = null;
        Bitmap imgOptions = null;

        try
        {
            // Built once and reused for both captures, so the before and after images are taken
            // with the same screenshot data.
            var takeScreenshotData = ActivityActionHelpers.GetScreenshotData(context.TargetApp);
            var hoverData = ActivityActionHelpers.GetHoverData(context.TargetNode, context.InputMethod);
            // Hovering and waiting for a stable position come before the first capture, so the
            // before image shows the settled, hovered control.
            await _activityActionService.HoverAsync(hoverData, token);
            token.ThrowIfCancellationRequested();

            await _driverService.WaitForStablePositionAsync(context.TargetNode, token);
            token.ThrowIfCancellationRequested();

            var screenshotBefore = await _activityActionService.TakeScreenshotAsync(takeScreenshotData, token);
            // imgBefore may stay null here; only imgAfter is checked before detection.
            imgBefore = screenshotBefore?.Image as Bitmap;
            token.ThrowIfCancellationRequested();

            var chrono = _logger.GetPerformanceLogger(nameof(TryVisionGetItemsAsync));

            token.ThrowIfCancellationRequested();
            chrono.Debug?.Write("TryVisionGetItemsAsync ::: Open dropdown");
            // If the dropdown cannot be opened, no capture or OCR follows and the caller gets
            // null.
            if (!await _executionActionService.TryOpenDropDownAsync(context, token))
            {
                return null;
            }

            token.ThrowIfCancellationRequested();
            // Waits under ExecuteWithRefreshAsync for the target to stop moving before the after
            // capture.
            await _executionUtilsService.ExecuteWithRefreshAsync(context, () => _driverService.WaitForStablePositionAsync(context.TargetNode, token));

            token.ThrowIfCancellationRequested();
            chrono.Debug?.Write("TryVisionGetItemsAsync ::: TakeScreenshotAsync BEFORE");
            var screenshotAfter = await _activityActionService.TakeScreenshotAsync(takeScreenshotData, token);
            imgAfter = screenshotAfter?.Image as Bitmap;
            chrono.Debug?.Write("TryVisionGetItemsAsync ::: TakeScreenshotAsync AFTER");
            token.ThrowIfCancellationRequested();

            if (imgAfter == null)
            {
                _logger.Debug?.Write("TryVisionGetItemsAsync ::: Failed to take dropdown screenshot after click");
                return null;
            }

            chrono.Debug?.Write("Detect options area");
            // Detection receives both images and the target's bounds and gives back an area in
            // image coordinates, with Rectangle.Empty meaning that none was found.
            var optionsArea = await GetDropdownAreaAsync(imgBefore, imgAfter, context.Matching.TargetElement.Bounds, token);
            if (optionsArea == Rectangle.Empty)
            {
                _logger.Debug?.Write("TryVisionGetItemsAsync ::: Failed to detect drop-down options area");
                return null;
            }

            //convert from image space to screen space
            var optionsAreaOnScreen = optionsArea;
            // For example, an area at (20,50) in a screenshot taken at (400,300) becomes (420,350)
            // on screen; the crop below still uses the image-space rectangle.
            optionsAreaOnScreen.Offset(screenshotAfter.ScreenshotArea.Location);
            chrono.Debug?.Write($"Detect options area - detected {optionsArea}");

            var clone = _driverService.GetNewNode();
            // In debug mode the detected area is highlighted on screen; cancellation after the
            // highlight ends the attempt with null.
            if (_configService.IsDebugModeEnabled)
            {
                var cloneClippedToArea = GetUiNodeXFromRegion(clone, optionsAreaOnScreen);
                var highlightData = ActivityActionHelpers.GetHighlightData(cloneClippedToArea);
                await _activityActionService.ExecuteAsync(highlightData, token);
                if (token.IsCancellationRequested)
                {
                    return null;
                }
            }

            //Extract the words form the drop-downs 
            IWordInfo[] wordInfo = null;
            chrono.Debug?.Write("Crop options area for OCR");
            // Crops the after image with the image-space rectangle, not the screen-space one.
            imgOptions = _imageService.CropImage((Bitmap)imgAfter, optionsArea);
            if (imgOptions == null)
            {
                _logger.Debug?.Write("TryVisionGetItemsAsync ::: Failed to crop options area from drop-down");
                return null;
            }

            // The OCR request carries the crop, its on-screen area and the target application
            // node.
            var ocrRequest = new ComputerVisionOCRRequest
            {
                Image = imgOptions,
                ImageAreaOnScreen = optionsAreaOnScreen,
                IndicatedNode = context.TargetApp
            };

            wordInfo = await TryVisionDetectOptionsAsync(ocrRequest, chrono, token);
            if (wordInfo == null)
            {
                _logger.Debug?.Write("TryVisionGetItemsAsync ::: Failed OCR detection");
                return null;
            }

            // Items keeps only the non-blank word texts; if every word is blank, the attempt
            // returns null.
            var options = wordInfo.Select(f => f.Text).Where(t => !string.IsNullOrWhiteSpace(t)).ToArray();
            if (!options.Any())
            {
                _logger.Debug?.Write("TryVisionGetItemsAsync ::: Failed OCR detection");
                return null;
            }

            return new VisionDropDownDetectionResult
            {
                Items = options,
                OptionsAreaOnScreen = optionsAreaOnScreen,
                WordsInfo = wordInfo
            };
        }
        catch (Exception ex)
        {
            // Cancellation is rethrown to the caller; every other exception is logged and reported
            // as null.
            if (ex is OperationCanceledException)
            {
                throw;
            }

            _logger.Exception(ex);
            return null;
        }
        finally
        {
            // Each bitmap created during this attempt is disposed here, whether the method
            // returns, fails or is cancelled.
            imgBefore?.Dispose();
            imgAfter?.Dispose();
            imgOptions?.Dispose();
        }
    }

    private async Task<Rectangle> GetDropdownAreaAsync(Bitmap before, Bitmap after, Rectangle bounds, CancellationToken token)
    {
        var result = Rectangle.Empty;

        // The lambda reports success only for a non-empty area; result holds the area from the
        // latest call, so Empty comes back when none was found.
        await Retry<bool>.DoAsync(async () =>
        {
            // Each detection call gets a TimeoutToken of 1500 built from the caller's token.
            result = await _dropDownDetectionService.GetDropDownOptionsAreaAsync(before, after, bounds, new TimeoutToken(1500, token));
            return !result.IsEmpty;
        }, 1000, 5);

        return result;
    }

    private async Task<IWordInfo[]> TryVisionDetectOptionsAsync(ComputerVisionOCRRequest request, IPerformanceLogger perfLogger, CancellationToken token)
    {
        try
        {
            perfLogger.Info?.Write("TryVisionDetectOptionsAsync ::: OCR start");
            var result = await _cvExtractorService.GetWordsAsync(request, token);

            // Cancellation after OCR returns null rather than throwing, and the caller then logs
            // it as failed OCR.
            if (token.IsCancellationRequested)
            {
                return null;
            }

            if (result == null || result.Length == 0)
            {
                _logger.Error?.Write("TryVisionDetectOptionsAsync ::: Could not detect words from dropdown options image");
                return null;
            }

            perfLogger.Info?.Write("TryVisionDetectOptionsAsync ::: OCR end");
            return result.ToArray();
        }
        catch
        {
            _logger.Error?.Write("TryVisionDetectOptionsAsync ::: Error while detecting words from dropdown options image");
            return null;
        }
    }

    /// <summary>
    /// Clones the given node and clips it to a screen rectangle; a failed clone yields null, which
    /// then leads to no click in SelectItemAsync.
    /// </summary>
    private IUiNodeX GetUiNodeXFromRegion(IUiNodeX targetApp, Rectangle clippingRegion)
    {
        var clone = _driverService.Clone(targetApp);

        if (clone == null)
        {
            return null;
        }

        _driverService.SetClippingRegion(clone, clippingRegion);
        return clone;
    }
}
