/*
 * Finds the screen area of an opened drop-down list by comparing screenshots taken before and
 * after it opens. Changed pixels are grouped into long horizontal and vertical runs, and runs
 * whose ends meet are joined into candidate rectangles, sorted tallest first. The candidate found
 * just below, above or over the drop-down control is chosen, and the tallest candidate is used
 * when none is found there. In debug mode the candidates and the choice are drawn on the
 * after-open image and saved. Each scanning loop checks the timeout token and stops early, so a
 * timeout gives fewer or no candidates rather than an error.
 */
using System.Drawing;
using UiPath.Semantic.Activities.Execution.Services.Contracts;
using UiPath.Semantic.Activities.Models;
using UiPath.Semantic.Activities.Services.Contracts;
using UiPath.UIAutomationNext.Contracts;
using UiPath.UIAutomationNext.Extensions;

namespace UiPath.UIAutomationNext.Activities.Services;

internal class DropDownDetectionService : IDropDownDetectionService
{
    /// <summary>
    /// Tolerance in pixels for matching line ends, and for deciding whether a horizontal line
    /// reaches past the last area found.
    /// </summary>
    private const int Deviation = 30;

    /// <summary>
    /// Height in pixels of each band searched above and below the drop-down control.
    /// </summary>
    private const int Distance = 100;

    private readonly IVisionService _visionService;

    private readonly IPersistenceService _persistenceService;

    private readonly IConfigService _configService;

    public DropDownDetectionService(IVisionService visionService, IPersistenceService persistenceService, IConfigService configService)
    {
        _visionService = visionService;
        _persistenceService = persistenceService;
        _configService = configService;
    }

    /// <summary>
    /// The whole detection runs in a thread-pool task. It returns Rectangle.Empty when the timeout
    /// hits after the pixel diff or when no candidate rectangle forms.
    /// </summary>
    public Task<Rectangle> GetDropDownOptionsAreaAsync(Bitmap beforeOpen, Bitmap afterOpen, Rectangle dropdownArea, TimeoutToken timeoutToken)
    {
        return Task.Run(async () =>
        {
            var pixels = _visionService.GetDifferentPixels(beforeOpen, afterOpen);

            if (timeoutToken.IsCancellationRequested || timeoutToken.IsInitialTimeoutExpired)
            {
                return Rectangle.Empty;
            }

            if (!TryGetAreaByLines(pixels, afterOpen, out var candidateAreas, timeoutToken))
            {
                return Rectangle.Empty;
            }

            var optionsArea = GetDropDownOptionsArea(candidateAreas, dropdownArea, timeoutToken);
            await SaveDetectionAsync(afterOpen, candidateAreas, optionsArea, dropdownArea);
            return optionsArea;
        });
    }

    public Rectangle GetDropDownOptionsArea(Rectangle[] candidateAreas, Rectangle dropdownArea, TimeoutToken timeoutToken)
    {
        if (!TryFindRelevantArea(candidateAreas, dropdownArea, out var optionsArea, timeoutToken))
        {
            // No candidate was found near the control, or the search timed out, so the first
            // (tallest) candidate is taken. An empty array gives Rectangle.Empty.
            optionsArea = candidateAreas.FirstOrDefault();
        }

        return optionsArea;
    }

    /// <summary>
    /// Draws the candidates in red, the chosen area in magenta and the control in green, then saves
    /// the image. It does nothing when debug mode is off or there are no candidates.
    /// </summary>
    private async Task SaveDetectionAsync(Image afterOpen, Rectangle[] candidateAreas, Rectangle mainArea, Rectangle dropdownArea)
    {
        if (candidateAreas.Length == 0 || !_configService.IsDebugModeEnabled)
        {
            return;
        }

        // The drawing is done on a new bitmap copy, so the caller's afterOpen image is left
        // unchanged.
        using var bmp = new Bitmap(afterOpen.Size.Width, afterOpen.Size.Height);
        using (var graphics = Graphics.FromImage(bmp))
        {
            graphics.DrawImage(afterOpen, new Rectangle(0, 0, afterOpen.Size.Width, afterOpen.Size.Height), new Rectangle(0, 0, afterOpen.Size.Width, afterOpen.Size.Height), GraphicsUnit.Pixel);
            using (var pen = new Pen(Color.Red, 1))
            using (var mainAreaPen = new Pen(Color.Magenta, 1))
            {
                foreach (var r in candidateAreas)
                {
                    // Rectangles are compared by value, so any candidate equal to the chosen
                    // rectangle is drawn in magenta.
                    graphics.DrawRectangle(r == mainArea ? mainAreaPen : pen, r);
                }
            }

            using var dropDownKeyPen = new Pen(Color.Green, 1);

            graphics.DrawRectangle(dropDownKeyPen, dropdownArea);
        }

        await _persistenceService.SaveScreenshotAsync(bmp, "dropDownDetection");
    }

    /// <summary>
    /// Prefers a candidate that meets the band below the control. Otherwise it takes one from the
    /// band above, but a match in the overlapping band replaces it. Because candidates are sorted
    /// tallest first, the first match in each band is the tallest. Returns false on timeout or when
    /// nothing matches.
    /// </summary>
    private static bool TryFindRelevantArea(Rectangle[] candidateAreas, Rectangle mainArea, out Rectangle result, TimeoutToken timeoutToken)
    {
        result = Rectangle.Empty;

        // Example: a control at (100, 200) sized 150x30 gives a band below at y 235..335, a band
        // above at y 95..195 and an overlapping band at y 150..250, each 150 wide and starting at
        // x 100.
        var bottomSearchArea = new Rectangle(mainArea.X, mainArea.Bottom + 5, mainArea.Width, Distance);
        var topSearchArea = new Rectangle(mainArea.X, mainArea.Top - Distance - 5, mainArea.Width, Distance);
        var overlappingTopSearchArea = new Rectangle(mainArea.X, mainArea.Y - 50, mainArea.Width, Distance);

        var downResult = Rectangle.Empty;
        var upResult = Rectangle.Empty;
        foreach (var r in candidateAreas)
        {
            if (timeoutToken.IsCancellationRequested || timeoutToken.IsInitialTimeoutExpired)
            {
                result = Rectangle.Empty;
                return false;
            }

            if (bottomSearchArea.IntersectsWith(r))
            {
                result = r;
                return true;
            }

            // Because of the else-if, a candidate already taken for the band above is not also
            // tested against the overlapping band.
            if (downResult.IsEmpty && topSearchArea.IntersectsWith(r))
            {
                downResult = r;
            }
            else if (upResult.IsEmpty && overlappingTopSearchArea.IntersectsWith(r))
            {
                upResult = r;
            }
        }

        if (!downResult.IsEmpty)
        {
            result = downResult;
        }

        // This is assigned after downResult, so a match in the overlapping band wins when both
        // bands have one.
        if (!upResult.IsEmpty)
        {
            result = upResult;
        }

        return !result.IsEmpty;
    }

    /// <summary>
    /// Builds a set of changed rows for each column and a set of changed columns for each row,
    /// extracts lines from them and pairs the lines into rectangles. Returns false, with a null
    /// array, when no rectangle forms.
    /// </summary>
    private static bool TryGetAreaByLines(Point[] pixels, Bitmap afterOpen, out Rectangle[] optionsArea, TimeoutToken timeoutToken)
    {
        optionsArea = null;
        var allXY = pixels.GroupBy(p => p.X).ToDictionary(g => g.Key, g => (ISet<int>)new HashSet<int>(g.Select(p => p.Y)));
        var allYX = pixels.GroupBy(p => p.Y).ToDictionary(g => g.Key, g => (ISet<int>)new HashSet<int>(g.Select(p => p.X)));

        // Vertical lines are sorted by X, so in GetCandidateAreas the right edge is searched after
        // the left edge. Horizontal lines are sorted by Y, so later lines lie lower.
        var allLinesX = GetVerticalLines(allXY, afterOpen.Size).OrderBy(l => l.P1.X).ToArray();
        var allLinesY = GetHorizontalLines(allYX, afterOpen.Size).OrderBy(l => l.P1.Y).ToArray();
        var candidateAreas = GetCandidateAreas(allLinesY, allLinesX, timeoutToken).ToArray();

        if (candidateAreas.Length == 0)
        {
            return false;
        }

        // Tallest first; both TryFindRelevantArea and the fallback depend on this order.
        optionsArea = candidateAreas.OrderByDescending(a => a.Height).ToArray();

        return true;
    }

    /// <summary>
    /// Treats each horizontal line as a possible top edge. It searches from the lowest line upward
    /// for a bottom line whose ends are within Deviation of the top line's ends, with a left and a
    /// right vertical line joining the two. Each top line yields at most one rectangle, the tallest
    /// one that closes.
    /// </summary>
    private static IEnumerable<Rectangle> GetCandidateAreas(Line[] horizontalLines, Line[] verticalLines, TimeoutToken timeoutToken)
    {
        // Starts as Rectangle.Empty, with all edges at 0, so the first horizontal line always
        // passes the check below.
        var currentArea = Rectangle.Empty;
        for (var i = 0; i < horizontalLines.Length; i++)
        {
            if (timeoutToken.IsCancellationRequested || timeoutToken.IsInitialTimeoutExpired)
            {
                yield break;
            }

            var topLine = horizontalLines[i];
            // A top line is used only if it starts more than Deviation left of the last area, ends
            // more than Deviation right of it, or begins at or below its bottom. Lines lying
            // inside the last area's span start no new rectangle.
            if (!(topLine.P1.X < currentArea.Left && Math.Abs(currentArea.Left - topLine.P1.X) > Deviation || topLine.P2.X > currentArea.Right && Math.Abs(topLine.P2.X - currentArea.Right) > Deviation || topLine.P1.Y >= currentArea.Bottom))
            {
                continue;
            }

            var startLines = (List<Line>)null;
            for (var j = horizontalLines.Length - 1; j > i; j--)
            {
                if (timeoutToken.IsCancellationRequested || timeoutToken.IsInitialTimeoutExpired)
                {
                    yield break;
                }

                var bottomLine = horizontalLines[j];
                if (Math.Abs(topLine.P1.X - bottomLine.P1.X) > Deviation || Math.Abs(topLine.P2.X - bottomLine.P2.X) > Deviation)
                {
                    continue;
                }

                // Computed once per top line: the vertical lines whose upper end is near either
                // end of the top line. If there are none, no bottom line can close a rectangle, so
                // the search stops.
                startLines ??= verticalLines.Where(l => IsSamePoint(topLine.P1, l.P1) || IsSamePoint(topLine.P2, l.P1)).ToList();
                if (startLines.Count == 0)
                {
                    break;
                }

                // The left edge is the first of these vertical lines whose lower end is near the
                // bottom line's left end.
                var startLineIndex = startLines.IndexOf(l => IsSamePoint(bottomLine.P1, l.P2));
                if (startLineIndex == -1)
                {
                    continue;
                }

                var endLine = (Line)null;
                // The right edge is searched from the end of the list back to just past the left
                // edge. It is a different vertical line whose lower end is near the bottom line's
                // right end.
                for (var k = startLines.Count - 1; k > startLineIndex; k--)
                {
                    var endLineCandidate = startLines[k];
                    if (!IsSamePoint(bottomLine.P2, endLineCandidate.P2))
                    {
                        continue;
                    }

                    endLine = endLineCandidate;
                    break;
                }

                if (endLine == null)
                {
                    continue;
                }

                // The edges are widened to the outermost of the matched lines, because their ends
                // may differ by up to Deviation.
                var left = Math.Min(startLines[startLineIndex].P1.X, Math.Min(topLine.P1.X, bottomLine.P1.X));
                var right = Math.Max(endLine.P1.X, Math.Max(topLine.P2.X, bottomLine.P2.X));
                currentArea = Rectangle.FromLTRB(left, topLine.P1.Y, right, bottomLine.P1.Y);
                yield return currentArea;
                break;
            }
        }
    }

    /// <summary>
    /// Scans each row that has changed pixels for runs at least minLength long; a line's end point
    /// is the first column past its run. Example: changed x 10..79 on row y gives a line from (10,
    /// y) to (80, y), while x 10..40 is only 31 long and is dropped.
    /// </summary>
    private static IEnumerable<Line> GetHorizontalLines(IReadOnlyDictionary<int, ISet<int>> pixelsByY, Size imageSize, int minLength = 50)
    {
        for (var y = 0; y < imageSize.Height; y++)
        {
            if (!pixelsByY.TryGetValue(y, out var pixelsByX))
            {
                continue;
            }

            Point? start = null;
            // x goes up to Width, a column that never counts as changed, so a run that touches the
            // right edge is still closed and emitted.
            for (var x = 0; x <= imageSize.Width; x++)
            {
                if (x == imageSize.Width || !pixelsByX.Contains(x))
                {
                    if (!start.HasValue)
                    {
                        continue;
                    }

                    if (x - start.Value.X < minLength)
                    {
                        start = null;
                        continue;
                    }

                    yield return new Line(start.Value, new Point(x, y));
                    start = null;
                }

                if (!start.HasValue)
                {
                    start = new Point(x, y);
                }
            }
        }
    }

    /// <summary>
    /// Works like GetHorizontalLines, but down each column, with a shorter minimum length of 20.
    /// </summary>
    private static IEnumerable<Line> GetVerticalLines(IReadOnlyDictionary<int, ISet<int>> pixelsByX, Size imageSize, int minLength = 20)
    {
        for (var x = 0; x < imageSize.Width; x++)
        {
            if (!pixelsByX.TryGetValue(x, out var pixelsByY))
            {
                continue;
            }

            Point? start = null;
            for (var y = 0; y <= imageSize.Height; y++)
            {
                if (y == imageSize.Height || !pixelsByY.Contains(y))
                {
                    if (!start.HasValue)
                    {
                        continue;
                    }

                    if (y - start.Value.Y < minLength)
                    {
                        start = null;
                        continue;
                    }

                    yield return new Line(start.Value, new Point(x, y));
                    start = null;
                }

                if (!start.HasValue)
                {
                    start = new Point(x, y);
                }
            }
        }
    }

    /// <summary>
    /// Two points match when both X and Y differ by at most Deviation. For example, (10, 10) and
    /// (40, 35) match, but (10, 10) and (41, 10) do not.
    /// </summary>
    private static bool IsSamePoint(Point p1, Point p2)
    {
        return Math.Abs(p1.X - p2.X) <= Deviation && Math.Abs(p1.Y - p2.Y) <= Deviation;
    }
}
