using System.Activities;
using UiPath.Shared.ObjectLibrary;
using UiPath.Shared.ObjectLibrary.Attributes;
using UiPath.Shared.ObjectLibrary.Design;

namespace UiPath.Core.Activities.ScopeActivities
{
    /// <summary>
    /// The object library entry of the application an open application activity opens.
    /// </summary>
    [ObjectRepositoryMetadata(typeof(MetadataProvider))]
    public class TargetAppReference : IObjectReference, IHasSelector
    {
        public InArgument<string> Selector { get; set; }
        public InArgument<string> FileName { get; set; }
        public string InformativeScreenshot { get; set; }
        public string Reference { get; set; }
        public string ContentHash { get; set; }

        /// <summary>
        /// The provider's own instance, so both views of the metadata always agree.
        /// </summary>
        internal static SerializationInfo SerializationInfo => MetadataProvider.Info;

        /// <summary>
        /// Null gives null. The entry shares the activity's Selector and FileName arguments rather
        /// than copying them.
        /// </summary>
        public static TargetAppReference FromOpenApplication(OpenApplication openApplication)
        {
            return openApplication == null ? null : new TargetAppReference
            {
                Selector = openApplication.Selector,
                FileName = openApplication.FileName,
                InformativeScreenshot = openApplication.InformativeScreenshot,
                Reference = openApplication.Reference,
                ContentHash = openApplication.ContentHash,
            };
        }

        /// <summary>
        /// MemberwiseClone copies fields only; the copy shares its InArgument objects with this
        /// one.
        /// </summary>
        internal TargetAppReference ShallowCopy() => (TargetAppReference)MemberwiseClone();

        IObjectReference IObjectReference.ShallowCopy() => ShallowCopy();

        /// <summary>
        /// Hands the library the serialization info of the type: the window's selector, which the
        /// library's search looks for, and the application's file.
        /// </summary>
        internal sealed class MetadataProvider : IObjectRepositoryMetadataProvider
        {
            /// <summary>
            /// Selector is the only searchable attribute; FileName is stored under //FileName but
            /// is not searched.
            /// </summary>
            internal static SerializationInfo Info { get; } = new SerializationInfo("TargetApplication")
            {
                Attributes = new AttributeProcessing().Add(nameof(Selector), "//" + nameof(Selector), isSearchable: true)
                    .Add(nameof(FileName), "//" + nameof(FileName)),
            };

            public SerializationInfo SerializationInfo => Info;
        }
    }
}
