using UiPath.Semantic.Activities.Models;

namespace UiPath.Semantic.Activities.Contracts.Models
{
    /// <summary>
    /// Represents a key value element extracted from an application.
    /// </summary>
    public class SchemaElementData
    {
        private readonly SchemaElement _element;

        /// <summary>
        /// The element is wrapped without copying, and Key and Value read through to it on every
        /// access.
        /// </summary>
        internal SchemaElementData(SchemaElement element)
        {
            _element = element;
        }

        /// <summary>
        /// Gets the name of the element.
        /// </summary>
        public string Key => _element.Key;

        /// <summary>
        /// Gets the value of the element if it was inferred.
        /// </summary>
        public string Value => _element.Value;
    }
}
