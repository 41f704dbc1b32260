// Stand-in for UiPath.Platform.ObjectLibrary.LibraryObject of the platform's object library: one
// entry of the library (an application, version, screen or element), as the repositories store it.
using System.Collections.Generic;

namespace UiPath.Platform.ObjectLibrary
{
    public class LibraryObject
    {
        public LibraryObject()
        {
        }

        public LibraryObject(string type)
        {
            Type = type;
        }

        public string Reference { get; set; }

        public string Type { get; set; }

        public string Name { get; set; }

        public string Description { get; set; }

        public string ParentRef { get; set; }

        public string TaxonomyType { get; set; }

        public List<string> CreatedBy { get; set; } = new List<string>();

        /// <summary>A copy that the repository keeps, so that callers never share its entries.</summary>
        public LibraryObject Clone()
        {
            var copy = (LibraryObject)MemberwiseClone();
            copy.CreatedBy = new List<string>(CreatedBy ?? new List<string>());
            return copy;
        }
    }
}
