using System.Collections.Generic;
using System.Xml.Linq;
using UiPath.Platform.ObjectLibrary;

namespace UiPath.Shared.ObjectLibrary
{
    /// <summary>
    /// The attributes of a kind of content that hold images, as base64 text, by their path ("//Image"
    /// for an attribute of the root element, "//Child/Image" for one of the root's child Child). The
    /// library keeps those images apart from the data; they are stored in the order they were added.
    /// </summary>
    internal class ImageProcessing
    {
        private readonly List<(string Path, ImageFlags Flags)> _images = new List<(string, ImageFlags)>();

        public ImageProcessing Add(string path, ImageFlags flags = ImageFlags.None)
        {
            _images.Add((path, flags));
            return this;
        }

        /// <summary>
        /// The image that the attribute at the path holds, or null when it holds none (it is empty,
        /// or a markup extension such as {x:Null}).
        /// </summary>
        public ImageRef Process(string path, XAttribute attribute)
        {
            var ordinal = _images.FindIndex(i => i.Path == path);
            if (ordinal < 0 || string.IsNullOrEmpty(attribute.Value) || attribute.Value.StartsWith("{"))
            {
                return null;
            }

            return new ImageRef(attribute, ordinal, _images[ordinal].Flags);
        }
    }
}
