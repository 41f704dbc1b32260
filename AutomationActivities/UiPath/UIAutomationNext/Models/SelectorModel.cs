using UiPath.UIAutomationNext.Contracts;

namespace UiPath.UIAutomationNext.Models;

/// <summary>
/// A selector: its tags, top level first, such as &lt;wnd app='notepad.exe' /&gt;&lt;ctrl name='OK' /&gt;.
/// </summary>
internal class SelectorModel
{
    /// <summary>
    /// A selector of copies of the tags, so that changing it leaves the tags' own selector as it is.
    /// </summary>
    public SelectorModel(IEnumerable<SelectorTagModel> tags)
    {
        Tags = tags.Select(t => t.Clone()).ToList();
    }

    public List<SelectorTagModel> Tags { get; }

    /// <summary>
    /// The selector's text, every tag on one line.
    /// </summary>
    public string AsText => ToXml(SelectorToXmlOptions.None);

    public string ToXml(SelectorToXmlOptions options)
    {
        var separator = options.HasFlag(SelectorToXmlOptions.TagPerLine) ? Environment.NewLine : string.Empty;
        return string.Join(separator, Tags.Select(t => t.ToXml()));
    }

    /// <summary>
    /// The selector below its top-level window tag, which the application holds. Version 1 is the
    /// only selector syntax that the model writes.
    /// </summary>
    public string ToPartialXml(int version, SelectorToXmlOptions options)
    {
        return new SelectorModel(Tags.Skip(1)).ToXml(options);
    }
}
