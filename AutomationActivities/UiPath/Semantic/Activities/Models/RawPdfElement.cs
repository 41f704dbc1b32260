/*
 * Raw element taken from a PDF, carrying the PDF control, select-item data, an anchor and a hint.
 * Only Anchor and the base fields go into JSON.
 */
using System.Drawing;
using BitMiracle.Docotic.Pdf;
using Newtonsoft.Json;
using UiPath.UIAutomationNext.Contracts;

namespace UiPath.Semantic.Activities.Models;

internal class RawPdfElement : RawElement, IRawPdfElement
{
    [JsonIgnore]
    public PdfControl Control { get; set; }

    [JsonIgnore]
    public ISelectItemInfo SelectItemInfo { get; set; }

    public IRawElement Anchor { get; set; }

    [JsonIgnore]
    public string Hint { get; set; }

    public void UpdateArea(Point offsetPoint, double scaleFactor)
    {
        // Rectangle is a struct, so a copy is offset, then scaled, and then written back; the
        // offset is applied before the scaling.
        Rectangle updatedRegion = Area;
        updatedRegion.Offset(offsetPoint.X, offsetPoint.Y);
        Area = updatedRegion.Scale(scaleFactor);
    }
}
