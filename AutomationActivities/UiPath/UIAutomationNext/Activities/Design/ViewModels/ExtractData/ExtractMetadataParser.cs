using System.Xml;
using UiPath.UIAutomationNext.Models.ExtractData;

namespace UiPath.UIAutomationNext.Activities.Design.ViewModels.ExtractData;

/// <summary>
/// Parser for HTML extraction metadata.
/// </summary>
internal class ExtractMetadataParser
{
    /// <summary>
    /// A metadata string.
    /// </summary>
    private readonly string _metadata;

    /// <summary>
    /// Initializes a new instance of the <see cref="ExtractMetadataParser"/> class.
    /// </summary>
    public ExtractMetadataParser(string metadata)
    {
        _metadata = metadata;

        // Parsing happens once, here. A failure leaves RootNode null, so IsValid is false and
        // ToXml returns an empty string.
        TryParse();
    }

    /// <summary>
    /// Represents the root <see cref="ExtractMetadataNode"/> containing children to an element tree.
    /// </summary>
    public ExtractMetadataNode RootNode { get; private set; }

    /// <summary>
    /// Gets the type of extraction the metadata is.
    /// </summary>
    public ExtractType ExtractionType { get; private set; }

    /// <summary>
    /// Gets a boolean value indicating if the metadata is valid or not.
    /// </summary>
    public bool IsValid => RootNode != null;

    /// <summary>
    /// Returns the metadata string as an XML document.
    /// </summary>
    /// <returns>A <see cref="string"/> representing an XML element.</returns>
    public string ToXml()
    {
        if (!IsValid)
        {
            // Invalid metadata serializes to an empty string instead of throwing.
            return string.Empty;
        }

        var doc = new XmlDocument();
        var node = doc.CreateElement(RootNode.Name);

        SerializeNode(doc, node, RootNode);
        // The root is attached to the document only after its whole subtree is built.
        doc.AppendChild(node);

        // No XML declaration is added, so the output is the root element alone.
        return doc.OuterXml;
    }

    /// <summary>
    /// Tries to parse a metadata string into an Html tree.
    /// </summary>
    private void TryParse()
    {
        try
        {
            // With no resolver, external resources such as DTDs are not fetched during load.
            var doc = new XmlDocument() { XmlResolver = null };
            doc.LoadXml(_metadata);

            // Only the document's first child is parsed, and it becomes RootNode.
            RootNode = ParseNode(doc.FirstChild);
            // A root named "extract" in any letter case means Extract, and any other name means
            // Automatic.
            ExtractionType =
                string.Compare(RootNode.Name, "extract", System.StringComparison.OrdinalIgnoreCase) == 0
                    ? ExtractType.Extract
                    : ExtractType.Automatic;
        }
        catch
        {
        }
    }

    /// <summary>
    /// Parses an <see cref="XmlNode"/> into an <see cref="ExtractMetadataNode"/>.
    /// </summary>
    /// <param name="xmlNode">The root node of a metadata string.</param>
    /// <returns>An <see cref="ExtractMetadataNode"/> node.</returns>
    private ExtractMetadataNode ParseNode(XmlNode xmlNode)
    {
        if (xmlNode == null)
        {
            return null;
        }

        var node = new ExtractMetadataNode(xmlNode.Name);

        foreach (XmlAttribute attribute in xmlNode.Attributes)
        {
            // XML forbids duplicate attribute names, so no value is overwritten here.
            node.Attributes[attribute.Name] = attribute.Value;
        }

        foreach (XmlNode childNode in xmlNode.ChildNodes)
        {
            // Every child node is kept in document order, recursively.
            node.Children.Add(ParseNode(childNode));
        }

        return node;
    }

    /// <summary>
    /// Serializes an <see cref="ExtractMetadataNode"/> <see cref="XmlNode"/>.
    /// </summary>
    private void SerializeNode(XmlDocument document, XmlNode createNode, ExtractMetadataNode rootNode)
    {
        foreach (var attribute in rootNode.Attributes)
        {
            var attributeToAdd = document.CreateAttribute(attribute.Key);
            attributeToAdd.Value = attribute.Value;

            createNode.Attributes.Append(attributeToAdd);
        }

        foreach (var childNode in rootNode.Children)
        {
            var childToAdd = document.CreateElement(childNode.Name);

            SerializeNode(document, childToAdd, childNode);
            createNode.AppendChild(childToAdd);
        }
    }
}
