using System.Collections.Generic;
using System.Linq;

namespace UiPath.UIAutomationNext.Activities.Design.ViewModels.ExtractData;

/// <summary>
/// Node representing an element in an HTML metadata.
/// </summary>
internal class ExtractMetadataNode
{
    /// <summary>
    /// Caps the numbered name/attr pairs scanned at fifty, "name" through "name50".
    /// </summary>
    private const int MaximumAttributeCount = 50;

    /// <summary>
    /// Initializes a new instance of the <see cref="ExtractMetadataNode"/> class.
    /// </summary>
    public ExtractMetadataNode(string name)
    {
        Name = name;
        Attributes = new Dictionary<string, string>();
        Children = new List<ExtractMetadataNode>();
    }

    /// <summary>
    /// Gets the node name.
    /// </summary>
    public string Name { get; }

    /// <summary>
    /// Gets a dictionary representing attributes belonging to this node.
    /// </summary>
    public Dictionary<string, string> Attributes { get; }

    /// <summary>
    /// Gets a <see cref="List{ExtractMetadataNode}"/> containing children of this node.
    /// </summary>
    public List<ExtractMetadataNode> Children { get; }

    /// <summary>
    /// Retrieves the matching Key-Value pairs of each attribute type (e.g. key: name, value: name - key: attr, value: text).
    /// </summary>
    /// <returns>An <see cref="IEnumerable{T}"/> containing the matching key-value pairs.</returns>
    public IEnumerable<KeyValuePair<string, string>> GetMatchingAttributes()
    {
        var idx = 0;

        // Index 0 reads "name" and "attr", index 1 reads "name2" and "attr2", and no "name1" is
        // looked up. Gaps do not end the scan, and a pair missing either half is skipped.
        while (idx < MaximumAttributeCount)
        {
            var firstPair = Attributes.FirstOrDefault(attr => attr.Key == (idx == 0 ? "name" : $"name{idx + 1}"));
            // A missing key gives a default pair whose Key is null.
            if (firstPair.Key != null)
            {
                var secondPair = Attributes.FirstOrDefault(attr => attr.Key == (idx == 0 ? "attr" : $"attr{idx + 1}"));

                if (secondPair.Key != null)
                {
                    // The yielded key is the name attribute's value, not the literal "name".
                    yield return new KeyValuePair<string, string>(firstPair.Value, secondPair.Value);
                }
            }

            idx++;
        }
    }
}
