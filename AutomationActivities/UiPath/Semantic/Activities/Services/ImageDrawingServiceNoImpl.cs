/*
 * Implements IImageDrawingService without drawing: DrawElements returns the input base64 image
 * unchanged and ignores both rectangle lists.
 */
using System.Collections.Generic;
using System.Drawing;
using UiPath.Semantic.Activities.Services.Contracts;

namespace UiPath.Semantic.Activities.Services;

internal class ImageDrawingServiceNoImpl : IImageDrawingService
{
    public string DrawElements(string imageBase64, IEnumerable<Rectangle> valueAreas, IEnumerable<Rectangle> keyAreas = null)
    {
        return imageBase64;
    }
}
