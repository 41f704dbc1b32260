using System.Collections.Generic;
using System.Drawing;
using System.Threading;
using UiPath.Shared.Anchor2.ElementMatches;

namespace UiPath.UIAutomationNext.Contracts;

/// <summary>
/// Compares screenshots and finds one image inside another.
/// </summary>
internal interface IVisionService
{
    /// <summary>True when the two images match at least to the threshold (1 is identical).</summary>
    bool IsSimilar(Bitmap first, Bitmap second, double threshold);

    /// <summary>How alike the two images are, from 0 to 1; a result below the threshold may be 0.</summary>
    double GetSimilarity(Bitmap first, Bitmap second, double threshold);

    /// <summary>The points whose pixels differ between two images of the same size.</summary>
    Point[] GetDifferentPixels(Bitmap first, Bitmap second);

    /// <summary>Every place where <paramref name="toFind"/> appears in <paramref name="image"/> at its own scale.</summary>
    IEnumerable<IElementMatch> FindAllNoScaling(Bitmap image, Bitmap toFind, double threshold, CancellationToken token);
}
