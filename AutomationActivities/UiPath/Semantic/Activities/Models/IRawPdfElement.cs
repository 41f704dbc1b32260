/*
 * Raw PDF element that carries a Docotic.Pdf control and select-item info on top of anchor
 * support.
 */
using BitMiracle.Docotic.Pdf;
using UiPath.UIAutomationNext.Contracts;

namespace UiPath.Semantic.Activities.Models;

internal interface IRawPdfElement : IRawElementWithAnchor
{
    PdfControl Control { get; }
    ISelectItemInfo SelectItemInfo { get; }
}
