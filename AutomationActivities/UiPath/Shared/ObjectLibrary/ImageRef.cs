using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Xml.Linq;
using UiPath.Platform.ObjectLibrary;

namespace UiPath.Shared.ObjectLibrary
{
    /// <summary>
    /// An image found in an attribute of the serialized data. When it is stored, the attribute gives
    /// way to an image element that names the attribute and the stored image's id; Restore puts the
    /// images back when the data is read.
    /// </summary>
    internal class ImageRef
    {
        public static readonly XName ElementName = XNamespace.Get("urn:object-library:images") + "Image";

        public ImageRef(XAttribute originalAttribute, int ordinal, ImageFlags flags)
        {
            OriginalAttribute = originalAttribute;
            Ordinal = ordinal;
            Flags = flags;
            ImageElement = new XElement(ElementName, new XAttribute("Attribute", originalAttribute.Name.ToString()));
        }

        public XAttribute OriginalAttribute { get; }

        public int Ordinal { get; }

        public ImageFlags Flags { get; }

        public XElement ImageElement { get; }

        public async Task Save(Func<byte[], ImageFlags, Task<string>> onSave)
        {
            var id = await onSave(Convert.FromBase64String(OriginalAttribute.Value), Flags);
            ImageElement.SetAttributeValue("Id", id);
        }

        /// <summary>Puts each stored image back as base64 text in the attribute that it came from.</summary>
        public static async Task Restore(XDocument data, Func<string, Task<byte[]>> readImage)
        {
            foreach (var element in data.Descendants(ElementName).ToList())
            {
                var image = await readImage((string)element.Attribute("Id"));
                if (image != null)
                {
                    element.Parent.SetAttributeValue(XName.Get((string)element.Attribute("Attribute")), Convert.ToBase64String(image));
                }

                element.Remove();
            }
        }
    }
}
