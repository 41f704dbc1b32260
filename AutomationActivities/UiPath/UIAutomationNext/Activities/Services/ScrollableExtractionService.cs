/*
 * Captures a scrollable screen area as a series of screenshots by scrolling down with mouse input,
 * finding the bottom strip of the previous capture inside each new screenshot, and joining the
 * captures into a growing bitmap. Whenever the joined image is tall enough, or scrolling ends, a
 * copy is queued in a background task for computer vision analysis, either OCR words or table
 * cells. The results land in a shared ExtractContentData under that image's index. After the loop
 * the pending tasks are awaited and NoMoreAdding stops late results. The stored pieces are then
 * merged into one string by StitchText or one DataTable by StitchTables, which drop the rows that
 * consecutive captures share.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Drawing.Imaging;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Newtonsoft.Json;
using UiPath.Core;
using UiPath.Shared.Anchor2.ElementMatches;
using UiPath.Shared.Text;
using UiPath.UIAutomationNext.Activities.Models;
using UiPath.UIAutomationNext.Activities.Services.Contracts;
using UiPath.UIAutomationNext.Contracts;
using UiPath.UIAutomationNext.Contracts.ActivityActions;
using UiPath.UIAutomationNext.Enums;
using UiPath.UIAutomationNext.Models;
using UiPath.UIAutomationNext.Models.ActivityActions;
using UiPath.UIAutomationNext.Models.CV;
using UiPath.UIAutomationNext.Services.CV;
using UiPath.UIAutomationNext.Extensions;
using UiPath.Core.Activities.Anchor2.Helpers;
using Image = System.Drawing.Image;

namespace UiPath.UIAutomationNext.Activities.Services
{
    /// <summary>
    /// Both public extraction methods share one shape: a scroll loop that matches images,
    /// background analysis tasks keyed by image index, then a stitching pass over the collected
    /// pieces.
    /// </summary>
    internal class ScrollableExtractionService : IScrollableExtractionService
    {
        /// <summary>
        /// Minimum match score for every image search here. AddTable also uses it as a fraction: a
        /// later table shorter than 0.8 of its image height ends scrolling.
        /// </summary>
        private const double HighImageFindThreshold = 0.8;

        /// <summary>
        /// The strip height is min(300, AreaToCover.Height / 4). For example, an 800 px area gives
        /// 200 and a 2000 px area gives 300.
        /// </summary>
        public const int MaximumVerticalSearchOnImageStitching = 300;
        /// <summary>
        /// Areas taller than 400 px start scrolling at HighScrollSpeed (240), shorter ones at
        /// LowScrollSpeed (60).
        /// </summary>
        public const int MaximumHeightForLowSpeed = 400;
        public const int LowScrollSpeed = 60;
        public const int HighScrollSpeed = 240;
        /// <summary>
        /// The retry loops halve the speed while it is at least 30. From 240 that gives 120, 60, 30
        /// and 15, which is four retries. ShouldDoAnalysis also uses this value as its lowest band.
        /// </summary>
        public const int LowestScrollSpeed = 30;

        /// <summary>
        /// The template strip starts 30 px in from the left and is 60 px narrower than the image,
        /// so 30 px on each side stay out of the match.
        /// </summary>
        public const int ImageCropXPadding = 30;
        public const int ImageCropWidthPadding = 60;

        private readonly IImageService _imageService;
        private readonly IUiInputService _uiService;
        private readonly ICVRuntimeService _cvRuntimeService;
        private readonly ICVTableExtractionService _tableExtractionService;
        private readonly IVisionService _visionService;
        private readonly IWindowAreaService _windowAreaService;
        /// <summary>
        /// Stores the injected services: image cloning and screenshots, mouse input, CV runtime
        /// analysis, table extraction, image search, and window area lookup.
        /// </summary>
        public ScrollableExtractionService(
            IImageService imageService,
            IUiInputService uiInputService,
            ICVRuntimeService iCVRuntimeService,
            ICVTableExtractionService tableExtractionService,
            IVisionService visionService,
            IWindowAreaService windowAreaService)
        {
            _imageService = imageService;
            _uiService = uiInputService;
            _cvRuntimeService = iCVRuntimeService;
            _tableExtractionService = tableExtractionService;
            _visionService = visionService;
            _windowAreaService = windowAreaService;
        }

        /// <summary>
        /// Leaves every service field null, so only code that calls none of the services can run on
        /// an instance built this way.
        /// </summary>
        public ScrollableExtractionService()
        {
        }

        /// <summary>
        /// Scrolls the area down until no further movement is detected, queuing OCR for each
        /// accumulated chunk. It then returns the chunks' words stitched into lines, in capture
        /// order.
        /// </summary>
        public async Task<string> ExtractContentAsync(ExtractContentRequest request, CancellationToken cancellationToken)
        {
            var scrollPoint = request.AreaToCover.Center();
            // VerticalSearch is the height of the strip taken from the bottom of the previous
            // image and searched for in each new screenshot.
            var data = new ExtractContentData { VerticalSearch = Math.Min(MaximumVerticalSearchOnImageStitching, request.AreaToCover.Height / 4), ScreenshotDelay = request.ScreenshotDelay };

            // Maps each AreaImages index to the analysis task started for that image, so the wait
            // after the loop can await the tasks by index.
            Dictionary<int, Task> dct = new Dictionary<int, Task>();
            // On the first pass this is the root element screenshot. Later it is replaced by the
            // stitched bitmap, whose bottom strip becomes the next template.
            var originalImage = (Bitmap)_imageService.GetImage(request.RootElementScreenshotBase64);

            // The initial words form chunk 0. AddContent keeps only words that overlap AreaToCover
            // by 0.9 and sets their image height to AreaToCover.Bottom.
            AddContent(request.InitialWords, data, area: request.AreaToCover, bitmapHeight: originalImage.Height, verticalSearch: data.VerticalSearch);

            // Converts AreaToCover into coordinates of the root screenshot by subtracting
            // ElementOffset when one is supplied.
            var x = request.ElementOffset == null ? request.AreaToCover.X : request.AreaToCover.X - request.ElementOffset.Value.X;
            var y = request.ElementOffset == null ? request.AreaToCover.Y : request.AreaToCover.Y - request.ElementOffset.Value.Y;

            // Width and height are clamped to the screenshot. For example, x = 100 with width 500
            // on a 550 px wide image keeps 450 px.
            var areaImage = _imageService.Clone(originalImage, new Rectangle(x, y, Math.Min(request.AreaToCover.Width, originalImage.Width - x), Math.Min(request.AreaToCover.Height, originalImage.Height - y)));
            // The initial area becomes AreaImages[0], so the first queued analysis gets index 1.
            AddContentImage(_imageService.Clone(areaImage, new Rectangle(0, 0, areaImage.Width, areaImage.Height)), data, request);

            Bitmap lastBitmap = null;

            var scrollSpeed = areaImage.Height > MaximumHeightForLowSpeed ? HighScrollSpeed : LowScrollSpeed;
            Task lastTask = null;

            var firstScroll = true;

            // On a remote desktop top level the screenshot delay is doubled for every scroll in
            // this run.
            var topParent = UiElement.From(request.TopParent);
            if (topParent.IsRemoteDesktopTopLevel())
            {
                data.ScreenshotDelay *= 2;
            }

            // Screenshots are taken at scopeArea plus AreaToCover, so the scope is first clipped
            // to the top parent's absolute bounds.
            var parentArea = topParent.GetAbsolutePosition(false);
            var scopeArea = request.ScopeArea;
            scopeArea.Intersect(parentArea);

            // Shifts the scroll point by the scope's offset inside the top parent, then by the
            // caller's ScrollOffset.
            scrollPoint.Offset(scopeArea.X - parentArea.X, scopeArea.Y - parentArea.Y);
            scrollPoint.Offset(request.ScrollOffset);

            var fixedLowerPart = 0;

            // Each pass scrolls down once, matches the previous strip, may retry or nudge further,
            // may queue analysis, and then appends the new screenshot.
            while (!data.ScrollingFinished)
            {
                var mouseScrollData = new MouseScrollData
                {
                    InputMethod = AdjustInputMethod(request.ScrollInputMethod),
                    Direction = NScrollDirection.Down,
                    NodeX = topParent.GetNodeX(),
                    OffsetX = scrollPoint.X,
                    OffsetY = scrollPoint.Y,
                    ScrollSpeed = scrollSpeed,
                    OffsetPosition = NPosition.Absolute,
                    IsDPIScalingEnabled = false
                };

                await _uiService.MouseScrollAsync(mouseScrollData);

                // Sets Activate to false after the first scroll. Later scrolls here and in
                // ScrollAndFindMatchAsync use this same element.
                if (firstScroll)
                {
                    topParent.Activate = false;
                }

                // Blocks the thread for ScreenshotDelay ms so the scrolled content is drawn before
                // the capture.
                Thread.Sleep(data.ScreenshotDelay);
                // Always captures the same screen rectangle, the covered area inside the clipped
                // scope.
                var newImage = _imageService.GetScreenshot(new Rectangle(scopeArea.X + request.AreaToCover.X, scopeArea.Y + request.AreaToCover.Y, request.AreaToCover.Width, request.AreaToCover.Height));

                // Once originalImage is the stitched bitmap, the strip is shrunk when it would
                // reach past the top. It becomes image height - 10 - fixedLowerPart.
                if (!firstScroll && data.VerticalSearch > originalImage.Height)
                {
                    Log(request, "Redoing vertical search from " + data.VerticalSearch + " to " + (originalImage.Height - 10));
                    data.VerticalSearch = originalImage.Height - 10 - fixedLowerPart;
                }

                // Later passes take the bottom VerticalSearch rows of the stitched image, above
                // fixedLowerPart. On the first pass originalImage is still the root screenshot, so
                // the strip is placed in its coordinates ending 8 px above the area bottom.
                // Example: Y = 100, H = 800, VerticalSearch = 200 gives Y = 100 - 8 + 800 - 200 =
                // 692, height 200.
                Rectangle searchRect = !firstScroll ? new Rectangle(ImageCropXPadding,
                    originalImage.Height - data.VerticalSearch - fixedLowerPart,
                    originalImage.Width - ImageCropWidthPadding,
                    data.VerticalSearch) : new Rectangle(request.AreaToCover.X + ImageCropXPadding,
                        request.AreaToCover.Y - 8 + request.AreaToCover.Height -
                        data.VerticalSearch - fixedLowerPart, request.AreaToCover.Width - ImageCropWidthPadding, data.VerticalSearch);

                // Trims the strip height so it never extends past the bottom of originalImage.
                if (originalImage.Height < searchRect.Y + searchRect.Height)
                {
                    searchRect.Height = originalImage.Height - searchRect.Y;
                }

                var searchImage = _imageService.Clone(originalImage, searchRect);



                // Finds where the old bottom strip now sits in the new screenshot. A null result
                // means no match at the 0.8 threshold.
                var info = TryFindImage(newImage, searchImage, HighImageFindThreshold);

                Rectangle resultRectangle = request.AreaToCover;

                // On the first pass only a one-pixel top row of the area is carried into the
                // concatenation, since the full initial area is already stored as AreaImages[0].
                if (firstScroll)
                {
                    areaImage = _imageService.Clone(areaImage, new Rectangle(0, 0, areaImage.Width, 1));
                }


                // With no match, the loop scrolls back up by half the speed and searches again.
                // The net movement shrinks each time: after a 240 px scroll down, up 120 leaves a
                // net 120, then up 60 leaves 60, and so on. MaxScrollSpeed records the halved
                // speed so later increases are capped by it.
                while (info == null && scrollSpeed >= LowestScrollSpeed)
                {
                    Log(request, newImage, "DecreasingSpeed" + scrollSpeed);
                    Log(request, searchImage, "ShouldNotHappenToFind" + scrollSpeed);

                    scrollSpeed /= 2;
                    data.MaxScrollSpeed = scrollSpeed;

                    var (match, bitmap) = await ScrollAndFindMatchAsync(topParent, request.ScrollInputMethod, scrollPoint, scrollSpeed, data.ScreenshotDelay, scopeArea, resultRectangle, searchImage, NScrollDirection.Up);
                    info = match;
                    newImage.Dispose();
                    newImage = bitmap;
                }

                if (info == null)
                {
                    Log(request, newImage, "ShouldNotHappenTarget");
                    Log(request, searchImage, "ShouldNotHappenToFind");
                }
                else if (newImage.Height - info.Region.Bottom < 5 + fixedLowerPart)
                {
                    var (match, bitmap) = await ScrollAndFindMatchAsync(topParent, request.ScrollInputMethod, scrollPoint, scrollSpeed, data.ScreenshotDelay, scopeArea, resultRectangle, searchImage, NScrollDirection.Down);
                    info = match;
                    newImage.Dispose();
                    newImage = bitmap;
                }

                // No match, or still almost no movement, ends scrolling. LastRequestIndex is set
                // to AreaImages.Count, which is the index the final analysis queued below will
                // receive.
                if (info == null || newImage.Height - info.Region.Bottom < 5 + fixedLowerPart)
                {
                    if (info == null)
                    {
                        Log(request, "Scrolling Finished not found match");
                    }
                    else
                    {
                        Log(request, newImage, "ScrollTooLowNew");
                        Log(request, searchImage, "ScrollTooLowSearch");
                        Log(request, "Scrolling Finished match too low");
                    }

                    data.ScrollingFinished = true;
                    data.LastRequestIndex = data.AreaImages.Count;
                }

                searchImage.Dispose();


                // The match bottom divided by the screenshot height measures how much of the new
                // image overlaps the old. AdjustScrollingSpeed raises the speed when more than
                // half overlaps.
                if (info != null)
                {
                    scrollSpeed = AdjustScrollingSpeed((double)info.Region.Bottom / newImage.Height, scrollSpeed, data);
                }

                // Queues analysis when the accumulated chunk exceeds the height band for the
                // current speed, or when scrolling ended after the first pass. Nothing is queued
                // while lastBitmap is still null.
                if ((ShouldDoAnalysis(areaImage.Height, scrollSpeed)
                     || (data.ScrollingFinished && !firstScroll)) && lastBitmap != null)
                {
                    // The background task receives its own clone, because lastBitmap is disposed
                    // and replaced on the next append.
                    var currentAreaImage = _imageService.Clone(lastBitmap, new Rectangle(0, 0, lastBitmap.Width, lastBitmap.Height));

                    AddContentImage(currentAreaImage, data, request);

                    // The analysis runs on the thread pool. Its result is added to data.TextData
                    // by the continuation in RefreshAndAddContent while this loop keeps scrolling.
                    lastTask = Task.Run(() => RefreshAndAddContent(currentAreaImage, data.AreaImages.Count - 1, data.VerticalSearch, data, request.UseOCR, request.ServerSettings, cancellationToken), cancellationToken);

                    dct.Add(data.AreaImages.Count - 1, lastTask);

                    // Resets the accumulator to a single pixel row, so the next chunk holds only
                    // content captured after this analysis.
                    areaImage = areaImage.Clone(new Rectangle(0, 0, areaImage.Width, 1), PixelFormat.Format24bppRgb);

                    if (data.ScrollingFinished)
                    {
                        break;
                    }
                }

                if (info != null)
                {
                    lastBitmap?.Dispose();
                    // Joins the accumulator with the new screenshot at the match bottom.
                    // originalImage and lastBitmap then reference the same bitmap, so disposing
                    // lastBitmap on the next append also releases originalImage just before it is
                    // reassigned.
                    lastBitmap = _imageService.Concatenate(areaImage, newImage, info.Region.Bottom, data.VerticalSearch, fixedLowerPart);
                    newImage?.Dispose();


                    originalImage?.Dispose();
                    originalImage = lastBitmap;

                    // The accumulator keeps all but the bottom VerticalSearch rows, which is the
                    // strip used as the template on the next pass.
                    areaImage = _imageService.Clone(originalImage,
                        new Rectangle(0, 0, originalImage.Width, originalImage.Height - data.VerticalSearch));
                }

                firstScroll = false;
            }

            // Only runs when at least one analysis was queued. Otherwise the result comes from the
            // initial words alone.
            if (lastTask != null)
            {
                Log(request, "Waiting for tasks till " + data.LastRequestIndex);

                // When LastRequestIndex lies below the newest image index, every task keyed up to
                // it is awaited together. A negative LastRequestIndex awaits all tasks.
                if (data.LastRequestIndex < data.AreaImages.Count - 1)
                {
                    // one more request came in, so we are not sure if the last task left the queue and has finished
                    // we need to wait for all tasks till now

                    Log(request, "Waiting for all tasks");
                    await Task.WhenAll(dct.Where(x => x.Key <= data.LastRequestIndex || data.LastRequestIndex < 0).Select(x => x.Value));
                }
                else
                {
                    // Keys start at 1 because index 0 is the initial image, which gets no task.
                    // For example, LastRequestIndex 3 awaits the tasks for keys 1, 2 and 3 in
                    // order, skipping missing keys.
                    for (int i = 1; i <= data.LastRequestIndex; i++)
                    {
                        Log(request, "Waiting for task " + i + " of" + dct.Count);
                        if (dct.TryGetValue(i, out var task))
                        {
                            await task;
                        }
                    }
                }
            }

            // From here AddContent and AddTable return at once, so continuations that finish late
            // cannot change the lists while they are stitched.
            data.NoMoreAdding = true;

            return StitchText(data);
        }

        /// <summary>
        /// Same scroll-and-match loop as ExtractContentAsync, built around the initial table's row
        /// boundaries. It stops when the summed table height reaches MaxTableScrollHeightInPixels,
        /// and each chunk is analysed for table cells and stitched into one DataTable.
        /// </summary>
        public async Task<DataTable> ExtractTableAsync(ExtractContentRequest request, CancellationToken cancellationToken)
        {
            // A supplied Node overrides ScopeArea and TopParent with its own position and top
            // parent.
            if (request.Node != null)
            {
                var element = UiElement.From(request.Node);
                request.ScopeArea = element.GetPosition();
                request.TopParent = element.TopParent(false).GetNodeX();
            }

            var scrollPoint = request.AreaToCover.Center();
            var data = new ExtractContentData { VerticalSearch = Math.Min(MaximumVerticalSearchOnImageStitching, request.AreaToCover.Height / 4), ScreenshotDelay = request.ScreenshotDelay };

            var lastHalfRow = new Rectangle();

            Dictionary<int, Task> dct = new Dictionary<int, Task>();
            // With TableData still empty, AddTable records request.InitialTable as order 0 and
            // sets FirstColumns from its column positions.
            AddTable(null, null, data, request);
            var originalImage = (Bitmap)_imageService.GetImage(request.RootElementScreenshotBase64);
            Task lastTask = null;
            var firstScroll = true;

            var topParent = UiElement.From(request.TopParent);
            if (topParent.IsRemoteDesktopTopLevel())
            {
                data.ScreenshotDelay *= 2;
            }

            var parentArea = topParent.GetAbsolutePosition(false);
            parentArea.Center();
            var scopeArea = request.ScopeArea;
            scopeArea.Intersect(parentArea);

            // Without an explicit ElementOffset, the offset is the window area's position relative
            // to the clipped scope.
            Point elementOffset;
            if (request.ElementOffset != null)
            {
                elementOffset = request.ElementOffset.Value;
            }
            else
            {
                var windowArea = _windowAreaService.GetWindowArea(new WindowAreaRequest { Node = request.TopParent, NodeArea = scopeArea });
                elementOffset = new Point(windowArea.X - scopeArea.X, windowArea.Y - scopeArea.Y);
            }

            var x = request.AreaToCover.X - elementOffset.X;
            var y = request.AreaToCover.Y - elementOffset.Y;

            // Same clamping as for content: the crop never extends past the root screenshot's
            // right or bottom edge.
            var tableImage = _imageService.Clone(originalImage, new Rectangle(x, y, Math.Min(request.AreaToCover.Width, originalImage.Width - x), Math.Min(request.AreaToCover.Height, originalImage.Height - y)));

            AddContentImage(_imageService.Clone(tableImage, new Rectangle(0, 0, tableImage.Width, tableImage.Height)), data, request);

            Bitmap lastBitmap = null;

            var scrollSpeed = tableImage.Height > MaximumHeightForLowSpeed ? HighScrollSpeed : LowScrollSpeed;

            scrollPoint.Offset(scopeArea.X - parentArea.X, scopeArea.Y - parentArea.Y);
            scrollPoint.Offset(request.ScrollOffset);

            var fixedLowerPart = 0;

            // TotalTableHeight grows in AddTable as each analysed table arrives, so the limit is
            // checked against tables already processed.
            while (data.TotalTableHeight < request.MaxTableScrollHeightInPixels && !data.ScrollingFinished)
            {
                var mouseScrollData = new MouseScrollData
                {
                    InputMethod = AdjustInputMethod(request.ScrollInputMethod),
                    Direction = NScrollDirection.Down,
                    NodeX = topParent.GetNodeX(),
                    OffsetX = scrollPoint.X,
                    OffsetY = scrollPoint.Y,
                    ScrollSpeed = scrollSpeed,
                    OffsetPosition = NPosition.Absolute,
                    IsDPIScalingEnabled = false
                };

                await _uiService.MouseScrollAsync(mouseScrollData);

                if (firstScroll)
                {
                    topParent.Activate = false;
                }

                Thread.Sleep(data.ScreenshotDelay);

                var newImage = _imageService.GetScreenshot(new Rectangle(scopeArea.X + request.AreaToCover.X, scopeArea.Y + request.AreaToCover.Y, request.AreaToCover.Width, request.AreaToCover.Height));

                // The strip must fit below the first two rows, so it is reduced to image height -
                // SecondRowBottom - 10 - fixedLowerPart when it would reach them.
                if (!firstScroll && data.VerticalSearch > originalImage.Height - data.SecondRowBottom)
                {
                    Log(request, "Redoing vertical search from " + data.VerticalSearch + " to " + (originalImage.Height - data.SecondRowBottom - 10));
                    data.VerticalSearch = originalImage.Height - data.SecondRowBottom - 10 - fixedLowerPart;
                }

                Rectangle searchRect = !firstScroll ? new Rectangle(ImageCropXPadding, originalImage.Height - data.VerticalSearch - fixedLowerPart, originalImage.Width - ImageCropWidthPadding, data.VerticalSearch) : new Rectangle(request.AreaToCover.X + ImageCropXPadding, request.AreaToCover.Y - 8 + request.AreaToCover.Height - data.VerticalSearch - fixedLowerPart, request.AreaToCover.Width - ImageCropWidthPadding, data.VerticalSearch);

                if (originalImage.Height < searchRect.Y + searchRect.Height)
                {
                    searchRect.Height = originalImage.Height - searchRect.Y;
                }

                var searchImage = _imageService.Clone(originalImage, searchRect);
                var info = TryFindImage(newImage, searchImage, HighImageFindThreshold);

                Rectangle resultRectangle = request.AreaToCover;

                // InitialTable.Rows holds row boundary Y positions. With two or fewer boundaries
                // the table counts as empty and the loop exits before any analysis.
                if (firstScroll)
                {
                    // first dismiss potential empty table
                    var rows = request.InitialTable.Rows.ToArray();
                    if (rows != null && rows.Length <= 2)
                    {
                        break;
                    }

                    // the extracted bottom of rows in the firstRows - the top of the image = vertical trim
                    data.SecondRowBottom = rows.Skip(2).First() - resultRectangle.Y;

                    // The accumulator is cut to the first two rows, so every analysed chunk starts
                    // with those rows above the newly scrolled content.
                    tableImage = _imageService.Clone(tableImage,
                        new Rectangle(0, 0, tableImage.Width,
                            Math.Min(data.SecondRowBottom, tableImage.Height)));
                }

                // Runs once, on the first failed match. It excludes a fixed band at the bottom,
                // made of the last row plus the space below the table, from later strips.
                if (info == null && fixedLowerPart == 0)
                {
                    var rows = request.InitialTable.Rows.ToArray();
                    if (rows != null && rows.Length <= 2)
                    {
                        break;
                    }

                    // the height of the last rows - height of the second last row = height to cut from the bottom
                    var calculatedBottomHeight = rows.Last() - rows[rows.Length - 2]; // height to cut from the bottom. Helps to find the match in the first scroll
                    // Example: last boundaries 760 and 790 give 30, and an 820 px area holding a
                    // 700 px table adds 120, so fixedLowerPart is 150.
                    fixedLowerPart = calculatedBottomHeight + (
                                         request.AreaToCover.Height - request.InitialTable
                                             .Height); // height of the bottom part - to exclude false positive items found at the bottom

                    // now reduce the searchImage height if it is too low after excluding the lower part
                    var preventLowerPartReduction = data.VerticalSearch;
                    // Shrinks the strip so strip plus lower band still fit below the first two
                    // rows.
                    if (data.VerticalSearch + fixedLowerPart > originalImage.Height - data.SecondRowBottom)
                    {
                        data.VerticalSearch = originalImage.Height - data.SecondRowBottom - fixedLowerPart;
                    }

                    // do a new search with the reduced searchImage if verticalSearch is still viable. if not: just use old searchImage
                    if (data.VerticalSearch > 20)
                    {
                        Rectangle fixedSearchRect = !firstScroll
                            ? new Rectangle(
                                ImageCropXPadding,
                                originalImage.Height - data.VerticalSearch - fixedLowerPart,
                                originalImage.Width - ImageCropWidthPadding,
                                data.VerticalSearch
                            )
                            : new Rectangle(
                                request.AreaToCover.X + ImageCropXPadding,
                                request.AreaToCover.Y - 8 + request.AreaToCover.Height - data.VerticalSearch - fixedLowerPart,
                                request.AreaToCover.Width - ImageCropWidthPadding,
                                data.VerticalSearch
                            );

                        searchImage = _imageService.Clone(originalImage, fixedSearchRect);
                        Log(request, searchImage, "fixedlowerpart");

                        info = TryFindImage(newImage, searchImage, HighImageFindThreshold);
                    }
                    else
                    {
                        Log(request, searchImage, "fixedlowerpartnotenough ");
                        data.VerticalSearch = preventLowerPartReduction;
                    }
                }

                // Same back-off as for content: scroll up at half speed and search again until a
                // match is found or the speed drops below 30.
                while (info == null && scrollSpeed >= LowestScrollSpeed)
                {
                    Log(request, newImage, "DecreasingSpeed" + scrollSpeed);
                    Log(request, searchImage, "ShouldNotHappenToFind" + scrollSpeed);

                    scrollSpeed /= 2;
                    data.MaxScrollSpeed = scrollSpeed;
                    var (match, bitmap) = await ScrollAndFindMatchAsync(topParent, request.ScrollInputMethod, scrollPoint, scrollSpeed, data.ScreenshotDelay, scopeArea, resultRectangle, searchImage, NScrollDirection.Up);
                    info = match;
                    newImage.Dispose();
                    newImage = bitmap;
                }

                if (info == null)
                {
                    Log(request, newImage, "ShouldNotHappenTarget");
                    Log(request, searchImage, "ShouldNotHappenToFind");
                }
                else if (newImage.Height - info.Region.Bottom < 5 + fixedLowerPart)
                {
                    // scroll a little bit more, and if a match is found, use the new newImage
                    var (match, bitmap) = await ScrollAndFindMatchAsync(topParent, request.ScrollInputMethod, scrollPoint, scrollSpeed, data.ScreenshotDelay, scopeArea, resultRectangle, searchImage, NScrollDirection.Down);
                    info = match;
                    newImage.Dispose();
                    newImage = bitmap;
                }

                if (info == null || newImage.Height - info.Region.Bottom < 5 + fixedLowerPart)
                {
                    if (info == null)
                    {
                        Log(request, "Scrolling Finished not found match");
                    }
                    else
                    {
                        Log(request, newImage, "ScrollTooLowNew");
                        Log(request, searchImage, "ScrollTooLowSearch");
                        Log(request, "Scrolling Finished match too low");
                    }

                    // Rows.Count is at least 3 here because the first pass exits otherwise, so the
                    // divisor is at least 2. Example: 600 / (11 - 1) = 60, and lastHalfRow then
                    // captures 30 px just below the covered area.
                    var halfOfRowHeight = request.AreaToCover.Height / (request.InitialTable.Rows.Count - 1);
                    Log(request, "Adding halfOfRowHeight " + halfOfRowHeight);

                    lastHalfRow = new Rectangle(scopeArea.X + request.AreaToCover.X, scopeArea.Y + request.AreaToCover.Y + request.AreaToCover.Height, request.AreaToCover.Width, halfOfRowHeight / 2);

                    // Appends that strip to the last stitched image before the final analysis is
                    // queued.
                    var temp = AddExtraHalfOfRowHeight(request, lastBitmap, lastHalfRow);
                    lastBitmap?.Dispose();
                    lastBitmap = temp;

                    data.ScrollingFinished = true;
                    data.LastRequestIndex = data.AreaImages.Count;
                }

                searchImage.Dispose();


                if (info != null)
                {
                    scrollSpeed = AdjustScrollingSpeed((double)info.Region.Bottom / newImage.Height, scrollSpeed, data);
                }

                if ((ShouldDoAnalysis(tableImage.Height, scrollSpeed)
                     || (data.ScrollingFinished && !firstScroll))
                    && lastBitmap != null)
                {
                    var currentTableImage = _imageService.Clone(lastBitmap, new Rectangle(0, 0, lastBitmap.Width, lastBitmap.Height));
                    AddContentImage(currentTableImage, data, request);

                    // Table analysis runs in the background. AddTable, called from its
                    // continuation, may also end scrolling or lower LastRequestIndex.
                    lastTask = Task.Run(() => RefreshAndAddTable(data, request, currentTableImage, request.AddHeaders, data.AreaImages.Count - 1, data.VerticalSearch, request.ServerSettings, cancellationToken), cancellationToken);

                    dct.Add(data.AreaImages.Count - 1, lastTask);

                    // Restarts the accumulator from the first two rows of the current top, so the
                    // next chunk again opens with those rows.
                    tableImage = tableImage.Clone(new Rectangle(0, 0, tableImage.Width, Math.Min(data.SecondRowBottom, tableImage.Height)), PixelFormat.Format24bppRgb);

                    if (data.ScrollingFinished)
                    {
                        break;
                    }
                }

                if (info != null)
                {
                    lastBitmap?.Dispose();
                    lastBitmap = _imageService.Concatenate(tableImage, newImage, info.Region.Bottom,
                        data.VerticalSearch, fixedLowerPart);
                    newImage?.Dispose();

                    // The stitched image becomes the new template source. The old originalImage is
                    // not disposed at this point.
                    originalImage = lastBitmap;

                    tableImage = _imageService.Clone(originalImage,
                        new Rectangle(0, 0, originalImage.Width, originalImage.Height - data.VerticalSearch));

                }

                firstScroll = false;
            }

            // The flag is set only when the summed height is strictly greater than the limit.
            // Reaching it exactly ends the loop without setting the flag.
            if (data.TotalTableHeight > request.MaxTableScrollHeightInPixels)
            {
                data.StopDueToMaxTableHeight = true;
            }

            if (lastTask != null)
            {
                Log(request, "Waiting for tasks till " + data.LastRequestIndex);

                // Same waiting rule as ExtractContentAsync. AddTable can also set LastRequestIndex
                // to an earlier order when it meets a too-small table.
                if (data.LastRequestIndex < data.AreaImages.Count - 1)
                {
                    // one more request came in, so we are not sure if the last task left the queue and has finished
                    // we need to wait for all tasks till now

                    Log(request, "Waiting for all tasks");
                    await Task.WhenAll(dct.Where(x => x.Key <= data.LastRequestIndex || data.LastRequestIndex < 0).Select(x => x.Value));
                }
                else
                {
                    for (int i = 1; i <= data.LastRequestIndex; i++)
                    {
                        Log(request, "Waiting for task " + i + " of" + dct.Count);
                        if (dct.TryGetValue(i, out var task))
                        {
                            await task;
                        }
                    }
                }
            }

            data.NoMoreAdding = true;

            originalImage?.Dispose();
            return StitchTables(data, request);

        }

        /// <summary>
        /// Both Log overloads do nothing when the request has no CVLogger.
        /// </summary>
        private static void Log(ExtractContentRequest request, Bitmap bitmap, string fileName) => request.CVLogger?.LogInfo(bitmap, fileName);

        /// <summary>
        /// Text entries without a file name are logged under "Info".
        /// </summary>
        private static void Log(ExtractContentRequest request, string str, string fileName = null) => request.CVLogger?.LogInfo(str, fileName ?? "Info");

        /// <summary>
        /// Returns the highest-scoring match at or above the threshold, or null. Search exceptions
        /// are traced and also produce null, which callers treat as no match.
        /// </summary>
        private IElementMatch TryFindImage(Bitmap target, Bitmap toFind, double threshold)
        {
            try
            {
                return _visionService.FindAllNoScaling(target, toFind, threshold, CancellationToken.None)?.OrderByDescending(x => x.Score).FirstOrDefault();
            }
            catch (Exception e)
            {
                e.Trace("ContentExtraction-ImageProcessing: ", System.Diagnostics.TraceEventType.Error);
            }

            return null;
        }

        /// <summary>
        /// Scrolls once in the given direction, waits asynchronously, captures the same area
        /// rectangle and searches it. The new bitmap is returned together with the match so the
        /// caller can dispose its previous screenshot.
        /// </summary>
        private async Task<(IElementMatch, Bitmap)> ScrollAndFindMatchAsync(UiElement element, InputMethod inputMethod, Point scrollPoint, int scrollSpeed, int screenshotDelay, Rectangle scopeArea, Rectangle resultRectangle, Bitmap searchImage, NScrollDirection direction)
        {
            var mouseScrollData = new MouseScrollData
            {
                InputMethod = AdjustInputMethod(inputMethod),
                Direction = direction,
                NodeX = element.GetNodeX(),
                OffsetX = scrollPoint.X,
                OffsetY = scrollPoint.Y,
                ScrollSpeed = scrollSpeed,
                OffsetPosition = NPosition.Absolute,
                IsDPIScalingEnabled = false
            };

            await _uiService.MouseScrollAsync(mouseScrollData);

            await Task.Delay(screenshotDelay);

            var bitmap = _imageService.GetScreenshot(new Rectangle(scopeArea.X + resultRectangle.X, scopeArea.Y + resultRectangle.Y, resultRectangle.Width, resultRectangle.Height));
            var info = TryFindImage(bitmap, searchImage, HighImageFindThreshold);

            return (info, bitmap);
        }

        /// <summary>
        /// Adds 60 when more than half of the new image overlaps and then caps at MaxScrollSpeed
        /// unless that is -1. Example: overlap 0.75 and speed 240 give 300, or 120 once a retry has
        /// set MaxScrollSpeed to 120.
        /// </summary>
        private static int AdjustScrollingSpeed(double previousAnalysisOverlapPercentage, int previousScrollSpeed, ExtractContentData data)
        {
            if (previousAnalysisOverlapPercentage > 0.5)
            {
                previousScrollSpeed += LowScrollSpeed;
            }

            if (data.MaxScrollSpeed > -1 && data.MaxScrollSpeed < previousScrollSpeed)
            {
                previousScrollSpeed = data.MaxScrollSpeed;
            }

            return previousScrollSpeed;
        }

        /// <summary>
        /// Height thresholds by speed are 1000 px at 240 or above, 500 px from 30 to 239, and 250
        /// px below 30. Example: speed 15 analyses once the chunk exceeds 250 px.
        /// </summary>
        private static bool ShouldDoAnalysis(int height, int scrollSpeed)
        {
            var deltaHeight = 1000;

            if (scrollSpeed < HighScrollSpeed)
            {
                deltaHeight = 500;
            }

            if (scrollSpeed < LowestScrollSpeed)
            {
                deltaHeight = 250;
            }

            return height > deltaHeight;
        }

        /// <summary>
        /// The index of an image in AreaImages is the order its analysis results carry, and
        /// StitchTables looks images up by that order.
        /// </summary>
        private static void AddContentImage(Bitmap image, ExtractContentData data, ExtractContentRequest request)
        {
            Log(request, image, "Screen" + data.AreaImages.Count);
            data.AreaImages.Add(image);
        }

        /// <summary>
        /// Reads the height before analysis starts and stores the merged OCR words under the given
        /// order. Faulted, cancelled or null results add nothing.
        /// </summary>
        private Task RefreshAndAddContent(Image bitmap, int order, int verticalSearch, ExtractContentData data, bool useOCR, ServerSettings serverSettings, CancellationToken cancellationToken)
        {
            int bitmapHeight = bitmap.Height;
            return GetCacheAsync(
                       new CVRuntimeRequest
                       {
                           AnalysisType = CvAnalysisType.All,
                           ScaleFactor = 1,
                           CacheMatching = CacheMatchingMode.DifferentImage,
                           Image = bitmap,
                           CustomServer = serverSettings
                       }, useOCR, cancellationToken)
                   .ContinueWith(
                       cacheTask =>
                       {
                           if (!cacheTask.IsFaulted && !cacheTask.IsCanceled && cacheTask.Result != null)
                           {
                               var words = cacheTask.Result.MergedWords;
                               AddContent(words, data, order, verticalSearch: verticalSearch, bitmapHeight: bitmapHeight);
                           }
                       },
                       cancellationToken);
        }

        /// <summary>
        /// Without OCR, a completed task with a null result is returned, so the continuation adds
        /// no words.
        /// </summary>
        private Task<CVRuntimeCache> GetCacheAsync(CVRuntimeRequest cvRuntimeRequest, bool useOCR, CancellationToken cancellationToken)
        {
            if (useOCR)
            {
                return _cvRuntimeService.GetAsync(cvRuntimeRequest, cancellationToken);
            }

            return Task.FromResult<CVRuntimeCache>(null);
        }

        /// <summary>
        /// Appends one chunk of words to TextData. When an area is given, only words that overlap
        /// it by 0.9 are kept and the image height becomes the area's bottom.
        /// </summary>
        private static void AddContent(IEnumerable<WordInfoModel> words, ExtractContentData data, int order = 0, Rectangle? area = null, int bitmapHeight = 0, int verticalSearch = 0)
        {
            if (data.NoMoreAdding)
            {
                return;
            }

            if (area != null)
            {
                bitmapHeight = area.Value.Bottom;
            }

            var allWordsInRectangle = area == null ? words : words.Where(e => UiPath.UIAutomationNext.Extensions.RectangleExtensions.Overlaps(area.Value, e.ClientRegion, 0.9));

            data.TextData.Add(new TextStitchingInfo { Texts = allWordsInRectangle, Order = order, VerticalSearch = verticalSearch, ImageHeight = bitmapHeight });
        }

        /// <summary>
        /// Walks the chunks in order and keeps words that start below previousLast and end within
        /// the chunk bottom, with 10 px trimmed on chunks after the first. The kept words are
        /// grouped into lines, joined by spaces, and each chunk is appended as a block of lines.
        /// </summary>
        internal static string StitchText(ExtractContentData data)
        {
            var stitchedString = new System.Text.StringBuilder();
            var previousLast = 0;

            foreach (var textInfo in data.TextData.OrderBy(x => x.Order))
            {
                var bottom = textInfo.Order == 0 ? textInfo.ImageHeight : textInfo.ImageHeight - 10;
                var words = textInfo.Texts.Where(e => e.ClientRegion.Y > previousLast && e.ClientRegion.Bottom <= bottom).ToList();
                if (!words.Any())
                {
                    // A chunk with no kept words resets the threshold, so the next chunk is read
                    // from its top.
                    previousLast = 0;
                    continue;
                }

                var textForThisImage = string.Join(Environment.NewLine,
                    words.GroupByRow(w => w.ClientRegion)
                        .Select(w => string.Join(" ", w.Item2.Select(i => i.Text)))
                        .ToArray());

                // Shifts the lowest kept word bottom by VerticalSearch - ImageHeight. Example: 200
                // - 1200 + 1180 = 180, so the next chunk skips words whose top is at or above 180.
                previousLast = textInfo.VerticalSearch - textInfo.ImageHeight + words.Max(t => t.ClientRegion.Bottom);

                stitchedString.AppendLine(textForThisImage);
            }

            return stitchedString.ToString();
        }

        /// <summary>
        /// Always requests OCR with the request's engine and table-cell analysis. The detected
        /// tables and scraped words are passed to AddTable under the given order.
        /// </summary>
        private Task RefreshAndAddTable(ExtractContentData data, ExtractContentRequest request, Bitmap bitmap, bool addHeaders, int order, int verticalSearch, ServerSettings serverSettings, CancellationToken cancellationToken)
        {
            _ = bitmap.Height;
            return GetCacheAsync(
                 new CVRuntimeRequest
                 {
                     AnalysisType = CvAnalysisType.TableCells,
                     ScaleFactor = 1,
                     CacheMatching = CacheMatchingMode.DifferentImage,
                     Image = bitmap,
                     CustomServer = serverSettings,
                     OCREngine = request.OCREngine
                 }, true, cancellationToken).ContinueWith(
                     cacheTask =>
                     {
                         if (cacheTask != null && !cacheTask.IsFaulted && !cacheTask.IsCanceled && cacheTask.Result != null)
                         {
                             AddTable(cacheTask.Result.Tables, cacheTask.Result.ScrapeResult.Infos, data, request, order, verticalSearch);
                         }
                     },
                     cancellationToken);
        }

        /// <summary>
        /// Starts from a copy of the initial table. For each later chunk it finds where the
        /// previous image's bottom strip begins, removes the previous rows inside that overlap,
        /// skips the new chunk's leading rows, and checks whether the boundary row repeats before
        /// appending the rest. stitchedString only collects a trace for the log.
        /// </summary>
        internal DataTable StitchTables(ExtractContentData data, ExtractContentRequest request, bool testing = false)
        {
            try
            {
                data.TableData = data.TableData.OrderBy(t => t.Order).ToList();
                var stitchedString = new System.Text.StringBuilder();

                var tableData = data.TableData.First();

                var firstTable = tableData.DataTable.Copy();
                var lastBitmap = data.AreaImages.ElementAt(0);

                var lastCvTable = tableData.CvTableData;
                var addIndex = true;
                foreach (var tableInfo in data.TableData.Skip(1))
                {
                    stitchedString.AppendLine("-------" + tableInfo.Order + "--------");
                    var tableToAdd =
                        tableInfo
                            .DataTable;
                    // While the merged table has fewer than two rows, later chunks are skipped and
                    // lastBitmap is not advanced.
                    if (firstTable.Rows.Count < 2)
                    {
                        continue;
                    }

                    var index = 0;
                    var firstRowHeight = tableInfo.VerticalSearch;

                    var secondRowTop = lastBitmap.Height;

                    // For the first scrolled chunk, the initial table's last row boundary stands
                    // in for the previous image height.
                    if (tableInfo.Order == 1)
                    {
                        secondRowTop = lastCvTable.Rows.Last();
                    }

                    // index becomes the first previous row boundary inside the strip, that is,
                    // below secondRowTop - firstRowHeight, and never past the last boundary.
                    while (index < lastCvTable.Rows.Count - 1 && lastCvTable.Rows.ElementAt(index) <= (secondRowTop - firstRowHeight))
                    {
                        index++;
                    }

                    stitchedString.AppendLine("Previous last index: " + index);

                    // Index is the row index (text) in the previous cv analysis where the second scrolled image begins approximately
                    var newTop = 0;
                    if (index < lastCvTable.Rows.Count)
                    {
                        // The boundary's position relative to the strip top. Example: boundary
                        // 820, strip 200, secondRowTop 1000 give 20.
                        newTop = lastCvTable.Rows.ElementAt(index) + firstRowHeight - secondRowTop;
                    }

                    // the image is scrolled too high to reliably compare two images
                    if (newTop < (-100))
                    {
                        break;
                    }

                    // Rows of the merged table that lie in the overlap are dropped from its end.
                    // Example: 12 boundaries with index 9 give 2, or 1 on the first chunk. A new
                    // table with fewer than 3 rows drops none.
                    var newIndex = lastCvTable.Rows.Count - index - 1;
                    if (tableToAdd.Rows.Count < 3)
                    {
                        newIndex = 0;
                    }

                    if (addIndex)
                    {
                        newIndex--;
                        addIndex = false;
                    }

                    while (newIndex > 0)
                    {
                        firstTable.Rows.RemoveAt(firstTable.Rows.Count - 1);
                        newIndex--;
                    }

                    // here the overlapping part was removed, and we are left here with the overlapping part in the bottom

                    // from each restitched image we remove the top row. So in the next image, the top rows are actually:
                    // secondRow...
                    var topIndex = 0;
                    // Skips new rows whose lower boundary lies above 90% of SecondRowBottom, which
                    // are the repeated leading rows, or above SecondRowBottom + newTop - 20% of
                    // SecondRowBottom. Example: SecondRowBottom 80 and newTop 20 give limits 72
                    // and 84.
                    while (topIndex < tableToAdd.Rows.Count && (tableInfo.CvTableData.Rows.ElementAt(topIndex + 1) < (data.SecondRowBottom * 9 / 10) ||
                                                                tableInfo.CvTableData.Rows.ElementAt(topIndex + 1) <
                                                                data.SecondRowBottom + newTop - data.SecondRowBottom * 20 / 100)
                    )
                    {
                        topIndex++;
                    }

                    stitchedString.AppendLine("New index start: " + topIndex);

                    // No new rows remain past the skipped ones, so stitching stops here.
                    if (topIndex >= tableToAdd.Rows.Count)
                    {

                        break;
                    }

                    // Compares the merged table's last row with the first new row, first exactly,
                    // then by Levenshtein similarity above 0.95, which is tried only when the
                    // joined texts differ in length by less than a tenth of the first.
                    var identical = firstTable.Rows[firstTable.Rows.Count - 1].ItemArray.SequenceEqual(tableToAdd.Rows[topIndex].ItemArray);

                    var jumpedSeq = false;
                    if (!identical)
                    {

                        var datafirst = string.Join("", firstTable.Rows[firstTable.Rows.Count - 1].ItemArray.Select(t => t?.ToString() ?? "").ToArray());
                        var datasecond = string.Join("", tableToAdd.Rows[topIndex].ItemArray.Select(t => t?.ToString() ?? "").ToArray());

                        if (Math.Abs(datafirst.Length - datasecond.Length) < datafirst.Length / 10)
                        {
                            identical = PercentageLevenshtein.CalculateSimilarity(datafirst, datasecond, 0.9) > 0.95;
                        }

                        // Failing that, the following new row is compared the same way, and
                        // jumpedSeq records that the match was one row further down.
                        if (!identical &&
                            topIndex != tableToAdd.Rows.Count - 1)
                        {
                            datasecond = string.Join("", tableToAdd.Rows[topIndex + 1].ItemArray.Select(t => t?.ToString() ?? "").ToArray());

                            identical =
                                firstTable.Rows[firstTable.Rows.Count - 1].ItemArray.SequenceEqual(
                                    tableToAdd.Rows[topIndex + 1].ItemArray);

                            jumpedSeq = true;

                            if (!identical)
                            {
                                identical = PercentageLevenshtein.CalculateSimilarity(datafirst, datasecond, 0.9) > 0.95;
                            }
                        }
                    }

                    // On a match, the previous image's band at index, two rows high when possible
                    // and one row otherwise, is searched in the new image. If it is found within
                    // SecondRowBottom px of the new row's top, one more duplicate row is skipped.
                    if (identical)
                    {
                        if (index < lastCvTable.Rows.Count - 2)
                        {
                            var first = new Rectangle(10, lastCvTable.Rows.ElementAt(index), lastBitmap.Width - 20,
                                lastCvTable.Rows.ElementAt(index + 2) - lastCvTable.Rows.ElementAt(index));
                            // When the last boundary lies below the bitmap height, the boundaries
                            // are taken as offset by the first boundary, so the band is moved up
                            // by Rows[0].
                            if (lastCvTable.Rows.Last() > lastBitmap.Height)
                            {
                                first = new Rectangle(10,
                                    lastCvTable.Rows.ElementAt(index) - lastCvTable.Rows.ElementAt(0),
                                    lastBitmap.Width - 20,
                                    lastCvTable.Rows.ElementAt(index + 2) - lastCvTable.Rows.ElementAt(index));
                            }

                            var lastFirst = lastBitmap.Clone(first, PixelFormat.Format24bppRgb);
                            var matchFirst = TryFindImage(data.AreaImages.ElementAt(tableInfo.Order), lastFirst, HighImageFindThreshold)
                                ?.Region;

                            if (jumpedSeq)
                            {
                                topIndex++;
                            }

                            if (matchFirst != null &&
                                Math.Abs(matchFirst.Value.Y - tableInfo.CvTableData.Rows.ElementAt(topIndex)) < data.SecondRowBottom)
                            {
                                stitchedString.AppendLine("JumpedIDX");
                                topIndex++;
                            }
                        }
                        else if (index < lastCvTable.Rows.Count - 1)
                        {
                            var last = new Rectangle(10, lastCvTable.Rows.ElementAt(index), lastBitmap.Width - 20, lastCvTable.Rows.ElementAt(index + 1) - lastCvTable.Rows.ElementAt(index));
                            if (lastCvTable.Rows.Last() > lastBitmap.Height)
                            {
                                last = new Rectangle(10, lastCvTable.Rows.ElementAt(index) - lastCvTable.Rows.ElementAt(0), lastBitmap.Width - 20, lastCvTable.Rows.ElementAt(index + 1) - lastCvTable.Rows.ElementAt(index));
                            }

                            var lastSecond = lastBitmap.Clone(last, PixelFormat.Format24bppRgb);
                            var matchSecond = TryFindImage(data.AreaImages.ElementAt(tableInfo.Order), lastSecond, HighImageFindThreshold)
                                ?.Region;

                            if (jumpedSeq)
                            {
                                topIndex++;
                            }

                            if (matchSecond != null &&
                                Math.Abs(matchSecond.Value.Y - tableInfo.CvTableData.Rows.ElementAt(topIndex)) < data.SecondRowBottom)
                            {
                                stitchedString.AppendLine("JumpedIDX");
                                topIndex++;
                            }
                        }

                    }


                    // Appends every remaining row of the new table to the merged table.
                    while (topIndex < tableToAdd.Rows.Count)
                    {
                        firstTable.Rows.Add(tableToAdd.Rows[topIndex].ItemArray);
                        topIndex++;
                    }

                    // The new chunk's image and cell data become the previous ones for the next
                    // comparison.
                    lastBitmap.Dispose();
                    lastBitmap = data.AreaImages.ElementAt(tableInfo.Order);
                    lastCvTable = tableInfo.CvTableData;
                }

                if (request.IgnoreEmptyRows)
                {
                    // Keeps rows with at least one field that is neither DBNull nor blank.
                    // CopyToDataTable throws when no row remains, and the catch below traces and
                    // rethrows.
                    firstTable = firstTable.Rows.Cast<DataRow>()
                        .Where(row => !row.ItemArray.All(field =>
                            field is DBNull || string.IsNullOrWhiteSpace(field as string))).CopyToDataTable();
                }

                // The testing flag skips logging of the trace and of the serialized stitching
                // info.
                if (!testing)
                {
                    Log(request, stitchedString.ToString());
                    Log(request, JsonConvert.SerializeObject(new FullTableStitchingInfo
                    {
                        SecondRowBottom = data.SecondRowBottom,
                        StitchingInfos = data.TableData
                    }), "StitchInfo");
                }

                return firstTable;
            }
            catch (Exception e)
            {
                e.Trace("Stitching: ", System.Diagnostics.TraceEventType.Error);
                throw;
            }

        }

        /// <summary>
        /// Turns one analysis result, or the initial table when TableData is empty, into a
        /// DataTable stored under its order. It also applies the stop rules: no table, three
        /// identical tables in a row, or a table too small for its image.
        /// </summary>
        private void AddTable(IReadOnlyCollection<CvTableData> tables, IEnumerable<WordInfoModel> words, ExtractContentData data, ExtractContentRequest request, int order = 0, int verticalSearch = 0)
        {
            if (data.NoMoreAdding)
            {
                return;
            }

            // After the initial entry, the table with the smallest Top is used and the other
            // detected tables are ignored.
            var topTable = data.TableData.Any() ? tables?.OrderBy(t => t.Top).FirstOrDefault() : request.InitialTable;
            if (topTable == null)
            {
                Log(request, "Scrolling finished due to no table detection on image " + order);
                data.NoMoreAdding = true;
                data.ScrollingFinished = true;
                return;
            }
            if (!data.TableData.Any() && request.InitialWords != null)
            {
                topTable.UseWords(request.InitialWords);
            }
            else if (data.TableData.Any() && words != null)
            {
                topTable.UseWords(words);
            }

            // Adds this table's height to the running total checked by the table scroll loop.
            data.TotalTableHeight += topTable.Height;


            // Column offsets are stored relative to the first column. Example: columns 40, 140,
            // 300 give 0, 100, 260. Later tables are rebuilt with these offsets so their columns
            // line up.
            if (!data.TableData.Any())
            {
                data.FirstColumns = new List<int> { 0 };
                var firstColumnX = topTable.Columns.First();
                data.FirstColumns.AddRange(topTable.Columns.Skip(1).Select(c => c - firstColumnX));
            }
            else
            {
                topTable = RedoColumnsBasedOnFirstTable(topTable, data.FirstColumns);
            }

            var extractTable = new CVExtractTableRequest
            {
                Table = topTable,
                AddHeaders = request.AddHeaders,
                IgnoreEmptyRows = request.IgnoreEmptyRows,
                CanUseComputerVisionElementData = request.CanUseComputerVisionElementData
            };

            data.TableData.Add(new TableStitchingInfo { DataTable = _tableExtractionService.ExtractTable(extractTable), Order = order, CvTableData = topTable, VerticalSearch = verticalSearch });
            // With at least three entries, two consecutive matches of the newest table with the
            // one before it end scrolling. For example A, B, B only sets the flag, and A, B, B, B
            // stops.
            if (data.TableData.Count >= 3)
            {
                if (AreDataTablesIdentical(data.TableData.Last().DataTable, data.TableData[data.TableData.Count - 2].DataTable))
                {
                    if (data.LastTablesIdentical)
                    {
                        Log(request, "Scrolling finished due to three identical tables in a row");
                        data.ScrollingFinished = true;
                    }
                    else
                    {
                        data.LastTablesIdentical = true;
                    }
                }
                else
                {
                    data.LastTablesIdentical = false;
                }
            }

            if (order == 0)
            {
                return;
            }

            // A later table shorter than 0.8 of its image height ends scrolling. LastRequestIndex
            // is moved back to this order unless it is -1.
            if (topTable.Height < HighImageFindThreshold * data.AreaImages.ElementAt(order).Height)
            {
                Log(request, "Scrolling finished due to too small table at " + order);
                data.ScrollingFinished = true;
                if (data.LastRequestIndex != -1)
                {
                    data.LastRequestIndex = order;
                }
            }


        }

        /// <summary>
        /// Captures the given screen strip and joins it below the bitmap with zero overlap
        /// arguments.
        /// </summary>
        private Bitmap AddExtraHalfOfRowHeight(ExtractContentRequest request, Bitmap bitmap, Rectangle lastHalfRowArea)
        {
            Bitmap tempImage = _imageService.GetScreenshot(lastHalfRowArea);
            return _imageService.Concatenate(bitmap, tempImage, 0, 0, 0);
        }

        /// <summary>
        /// Builds a new table from the first table's column offsets with this table's rows, words
        /// and CvInformation.
        /// </summary>
        private static CvTableData RedoColumnsBasedOnFirstTable(CvTableData table, List<int> firstColumns)
        {
            return new CvTableData(firstColumns, table.Rows, 1, null, table.Words) { CvInformation = table.CvInformation };
        }

        /// <summary>
        /// Tables match only when neither is null, the sizes are equal and every cell has the same
        /// string form.
        /// </summary>
        private static bool AreDataTablesIdentical(DataTable dt1, DataTable dt2)
        {
            if (dt1 == null || dt2 == null)
                return false;

            if (dt1.Rows.Count != dt2.Rows.Count || dt1.Columns.Count != dt2.Columns.Count)
                return false;

            for (int i = 0; i < dt1.Rows.Count; i++)
            {
                for (int j = 0; j < dt1.Columns.Count; j++)
                {
                    if (dt1.Rows[i][j].ToString() != dt2.Rows[i][j].ToString())
                        return false;
                }
            }

            return true;
        }

        /// <summary>
        /// State shared by the scroll loop and the analysis continuations on other threads.
        /// AreaImages indices, TextData and TableData orders, and the dct keys all refer to the
        /// same image numbering.
        /// </summary>
        internal class ExtractContentData
        {
            public List<Bitmap> AreaImages { get; } = new List<Bitmap>();
            public List<TextStitchingInfo> TextData { get; set; } = new List<TextStitchingInfo>();
            public List<TableStitchingInfo> TableData { get; set; } = new List<TableStitchingInfo>();
            public int VerticalSearch { get; set; }
            public int ScreenshotDelay { get; set; }
            /// <summary>
            /// -1 means no cap. Otherwise it holds the last halved retry speed, which
            /// AdjustScrollingSpeed never exceeds.
            /// </summary>
            public int MaxScrollSpeed { get; set; } = -1;
            public bool ScrollingFinished { get; set; }
            /// <summary>
            /// Index of the last analysis whose result is needed. Only the tasks up to it are
            /// awaited after the loop.
            /// </summary>
            public int LastRequestIndex { get; set; }
            public bool NoMoreAdding { get; set; }
            public int TotalTableHeight { get; set; }
            public bool StopDueToMaxTableHeight { get; set; }
            /// <summary>
            /// Bottom of the second row of the initial table, relative to the covered area's top.
            /// </summary>
            public int SecondRowBottom { get; set; }
            public bool LastTablesIdentical { get; set; }
            /// <summary>
            /// Column offsets of the initial table relative to its first column.
            /// </summary>
            public List<int> FirstColumns { get; set; }
        }

        /// <summary>
        /// Scrolling with AppMessages is sent with the Default method instead. Every other method
        /// passes through unchanged.
        /// </summary>
        private static InputMethod AdjustInputMethod(InputMethod scrollInputMethod) => scrollInputMethod == InputMethod.AppMessages ? InputMethod.Default : scrollInputMethod;
    }
}
