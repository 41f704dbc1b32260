using System.Activities;
using System.Drawing;
using UiPath.Shared.ObjectLibrary;
using UiPath.Shared.ObjectLibrary.Attributes;
using UiPath.Shared.ObjectLibrary.Design;

namespace UiPath.Core.Activities
{
    /// <summary>
    /// Where a classic activity acts: a selector, a found element or a region.
    /// </summary>
    [ObjectRepositoryMetadata(typeof(MetadataProvider))]
    public class Target : IObjectReference, IHasSelector
    {
        public InArgument<Rectangle> ClippingRegion { get; set; }
        public InArgument<UiElement> Element { get; set; }
        public InArgument<string> Selector { get; set; }
        public InArgument<int> TimeoutMS { get; set; }
        public WaitForReady WaitForReady { get; set; }
        public string InformativeScreenshot { get; set; }
        public string Reference { get; set; }
        public string ContentHash { get; set; }

        internal static SerializationInfo SerializationInfo => MetadataProvider.Info;

        internal Target ShallowCopy() => (Target)MemberwiseClone();

        IObjectReference IObjectReference.ShallowCopy() => ShallowCopy();

        /// <summary>
        /// Hands the library the serialization info of the type: the selector, which the library's
        /// search looks for.
        /// </summary>
        internal sealed class MetadataProvider : IObjectRepositoryMetadataProvider
        {
            internal static SerializationInfo Info { get; } = new SerializationInfo("TargetAnchorable", "PartialTarget")
            {
                Attributes = new AttributeProcessing().Add(nameof(Selector), "//" + nameof(Selector), isSearchable: true),
            };

            public SerializationInfo SerializationInfo => Info;
        }
    }
}
