/*
 * Decodes a base64 image, outlines and fills the value areas in the anchor color and the key areas
 * in the target color, and returns the result as base64.
 */
using System.Drawing;
using System.Drawing.Drawing2D;
using UiPath.Semantic.Activities.Services.Contracts;
using UiPath.Shared.Recorder.Services;
using UiPath.UIAutomationNext.Extensions;

namespace UiPath.UIAutomationNext.Activities.Services;

internal class ImageDrawingService : IImageDrawingService
{
    public string DrawElements(string imageBase64, IEnumerable<Rectangle> areas, IEnumerable<Rectangle> keyAreas)
    {
        using var img = imageBase64.Base64ToImage();
        using var valueBorderPen = new Pen(SelectionElementColors.Anchor, 2);
        using var valueFillBrush = new SolidBrush(SelectionElementColors.GetFillColor(SelectionElementColors.Anchor));
        using var keyBorderPen = new Pen(SelectionElementColors.Target, 2);
        using var keyFillBrush = new SolidBrush(SelectionElementColors.GetFillColor(SelectionElementColors.Target));
        using var g = Graphics.FromImage(img);
        g.SmoothingMode = SmoothingMode.AntiAlias;
        // Null collections are skipped and duplicate rectangles are drawn once. Key areas are
        // drawn after value areas, so they paint over any overlap.
        areas?.Distinct().ForEach(a => DrawElement(g, valueBorderPen, valueFillBrush, a));
        keyAreas?.Distinct().ForEach(a => DrawElement(g, keyBorderPen, keyFillBrush, a));
        return img.ToBase64();
    }

    private static void DrawElement(Graphics g, Pen border, Brush fill, Rectangle el)
    {
        // Only rectangles whose width and height are both zero are skipped. A zero-width rectangle
        // with some height is still drawn.
        if (el.Size.IsEmpty)
        {
            return;
        }

        g.DrawRectangle(border, el);
        g.FillRectangle(fill, el);
    }
}
