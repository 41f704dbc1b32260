/*
 * Data captured for an indicated target: the UI node, browser, application, URL, file path and
 * page range, text, and the screenshot in base64 both full and scaled, with its scale and size.
 */
using System.Drawing;
using UiPath.UIAutomationNext.Contracts;
using UiPath.UIAutomationNext.Enums;

namespace UiPath.Semantic.Activities.Models;

internal interface IIndicatedData
{
    IUiNodeX Node { get; }

    NBrowserType BrowserType { get; }

    string Application { get; }

    string Url { get; }

    string FilePath { get; }

    string Text { get; }

    FilePageRange FilePageRange { get; }

    string ImageBase64 { get; }

    float ImageScale { get; }

    string ImageScaledBase64 { get; }

    Size ImageSize { get; }
}
