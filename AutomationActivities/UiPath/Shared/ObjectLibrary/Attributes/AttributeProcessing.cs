using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Xml.Linq;

namespace UiPath.Shared.ObjectLibrary.Attributes
{
    /// <summary>
    /// The attributes that a kind of content keeps beside its data, each read from the serialized
    /// data at a path: "//Name" is an attribute of the root element and "//Child/Name" an attribute
    /// of the root's child element Child.
    /// </summary>
    internal class AttributeProcessing
    {
        private readonly List<(string Name, string Path, bool IsSearchable)> _attributes = new List<(string, string, bool)>();

        public AttributeProcessing Add(string name, string path, bool isSearchable = false)
        {
            _attributes.Add((name, path, isSearchable));
            return this;
        }

        /// <summary>The attributes whose path holds a value in the data, in the order they were added.</summary>
        public IEnumerable<ObjectAttributeValue> Process(StringBuilder data, IObjectReference source)
        {
            var root = XDocument.Parse(data.ToString()).Root;
            foreach (var attribute in _attributes)
            {
                var value = Find(root, attribute.Path)?.Value;
                if (value != null)
                {
                    yield return new ObjectAttributeValue(attribute.Name, value, attribute.IsSearchable);
                }
            }
        }

        private static XAttribute Find(XElement root, string path)
        {
            var parts = path.TrimStart('/').Split('/');
            var element = root;
            foreach (var part in parts.Take(parts.Length - 1))
            {
                element = element?.Elements().FirstOrDefault(e => e.Name.LocalName == part);
            }

            return element?.Attributes().FirstOrDefault(a => a.Name.LocalName == parts.Last());
        }
    }
}
