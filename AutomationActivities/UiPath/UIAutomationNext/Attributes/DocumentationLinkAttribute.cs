using UiPath.UIAutomationNext.Enums;

namespace UiPath.UIAutomationNext.Attributes;

/// <summary>
/// The documentation topic of an enum member, and the site that it is on.
/// </summary>
[AttributeUsage(AttributeTargets.Field)]
internal sealed class DocumentationLinkAttribute : Attribute
{
    public DocumentationLinkAttribute(string topic, DocumentationDomain domain = DocumentationDomain.ProductDocumentation)
    {
        Topic = topic;
        Domain = domain;
    }

    public string Topic { get; }

    public DocumentationDomain Domain { get; }
}
