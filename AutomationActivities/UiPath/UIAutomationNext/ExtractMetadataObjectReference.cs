using UiPath.Shared.ObjectLibrary;
using UiPath.Shared.ObjectLibrary.Attributes;
using UiPath.Shared.ObjectLibrary.Design;

namespace UiPath.UIAutomationNext
{
    /// <summary>
    /// The extraction metadata of an extract-data element of the object repository, kept as a
    /// content of its own beside the element's target.
    /// </summary>
    [ObjectRepositoryMetadata(typeof(MetadataProvider))]
    public class ExtractMetadataObjectReference : IObjectReference
    {
        internal static SerializationInfo SerializationInfo { get; } = new(nameof(ExtractMetadataObjectReference));

        public string Reference { get; set; }

        public string ContentHash { get; set; }

        /// <summary>The extraction metadata (XML); null or empty when the element extracts nothing.</summary>
        public string Value { get; set; }

        IObjectReference IObjectReference.ShallowCopy() => (IObjectReference)MemberwiseClone();

        /// <summary>Hands the library the serialization info of the type.</summary>
        private sealed class MetadataProvider : IObjectRepositoryMetadataProvider
        {
            public SerializationInfo SerializationInfo => ExtractMetadataObjectReference.SerializationInfo;
        }
    }
}
