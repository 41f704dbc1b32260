using UiPath.Semantic.Activities.Models;

namespace UiPath.Semantic.Activities.Frameworks.SAP.Models;

/// <summary>
/// What the SAP extractors learned of an element: its raw SAP type, the matching rule of that type
/// with the page's SAP variant, and the text moved off a text element that no rule matched.
/// </summary>
internal class SAPFrameworkInfo : IDOMFrameworkInfo
{
    public string RawElementType { get; set; }

    public string InnerText { get; set; }

    public SapAttributeMatching Matching { get; set; }

    public SAPVariant SapVariant { get; set; }
}
