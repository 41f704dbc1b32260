/*
 * Record of an indicated element: its node, browser type (None by default), app, URL, file path,
 * text, page range and captured image with size, scale and scaled copy.
 */
using System.Drawing;
using UiPath.Semantic.Activities.Extensions;
using UiPath.UIAutomationNext.Contracts;
using UiPath.UIAutomationNext.Enums;

namespace UiPath.Semantic.Activities.Models;

internal record IndicatedData : IIndicatedData
{
    public IUiNodeX Node { get; init; }

    public NBrowserType BrowserType { get; init; } = NBrowserType.None;

    public string Application { get; init; }

    public string Url { get; init; }

    public string FilePath { get; init; }

    public string Text { get; init; }

    /// <summary>
    /// Uses set rather than init, as does ImageScaledBase64, so both can be assigned after
    /// construction.
    /// </summary>
    public FilePageRange FilePageRange { get; set; }

    public string ImageBase64 { get; init; }

    public Size ImageSize { get; init; }

    public float ImageScale { get; init; }

    public string ImageScaledBase64 { get; set; }
}
