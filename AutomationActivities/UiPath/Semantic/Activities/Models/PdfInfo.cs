/*
 * PDF content as base64 with page count and each page's size.
 */
using System.Drawing;

namespace UiPath.Semantic.Activities.Models;

internal record PdfInfo
{
    public string Base64 { get; set; }
    public int PageCount { get; set; }
    public Size[] PageSizes { get; set; }
}
