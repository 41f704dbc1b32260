using System.Activities;
using UiPath.Shared.ObjectLibrary;
using UiPath.Shared.ObjectLibrary.Attributes;
using UiPath.Shared.ObjectLibrary.Design;

namespace UiPath.Core.Activities
{
    /// <summary>
    /// The image a classic image activity looks for.
    /// </summary>
    [ObjectRepositoryMetadata(typeof(MetadataProvider))]
    public class ImageTarget : IObjectReference
    {
        public InArgument<double> Accuracy { get; set; }
        public InArgument<UiPath.Core.Image> Image { get; set; }
        public string TargetImageBase64 { get; set; }
        public double InitialScalingFactor { get; set; }

        public string Reference { get; set; }
        public string ContentHash { get; set; }

        internal static SerializationInfo SerializationInfo => MetadataProvider.Info;

        IObjectReference IObjectReference.ShallowCopy() => (ImageTarget)MemberwiseClone();

        /// <summary>
        /// Hands the library the serialization info of the type: the image looked for, kept apart.
        /// </summary>
        internal sealed class MetadataProvider : IObjectRepositoryMetadataProvider
        {
            internal static SerializationInfo Info { get; } = new SerializationInfo("ImageTarget")
            {
                Images = new ImageProcessing().Add("//" + nameof(TargetImageBase64)),
            };

            public SerializationInfo SerializationInfo => Info;
        }
    }
}
