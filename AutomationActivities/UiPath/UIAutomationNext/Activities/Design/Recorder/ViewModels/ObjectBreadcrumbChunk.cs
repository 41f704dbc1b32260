/*
 * Holds one breadcrumb segment's text and an optional tooltip with a description and image bytes;
 * a separator gets no tooltip. ShortText starts equal to Text. HasImage needs non-empty bytes,
 * while ImageIsEmpty flags an array that is present but has zero length.
 */
namespace UiPath.UIAutomationNext.Activities.Design.Recorder.ViewModels;

internal class ObjectBreadcrumbChunk
{
    public ObjectBreadcrumbChunk(string text, bool isSeparator = false)
    {
        Text = text;
        ShortText = text;
        HasTooltip = !isSeparator;
    }

    public ObjectBreadcrumbChunk(string text, string tooltipDescription, byte[] tooltipImageBytes) : this(text)
    {
        TooltipDescription = tooltipDescription;
        TooltipImageBytes = tooltipImageBytes;
    }

    public string Text { get; set; }

    public string ShortText { get; set; }

    public string TooltipDescription { get; set; }

    public byte[] TooltipImageBytes { get; }

    public bool HasTooltip { get; }

    public bool HasDescription => !string.IsNullOrWhiteSpace(TooltipDescription);

    public bool HasImage => !TooltipImageBytes.IsNullOrEmpty();

    public bool ImageIsEmpty => TooltipImageBytes != null && TooltipImageBytes.Length == 0;

    public bool HasDetails => HasDescription || HasImage;
}
