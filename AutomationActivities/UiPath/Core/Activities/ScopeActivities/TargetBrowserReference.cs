using System.Activities;
using UiPath.Shared.ObjectLibrary;
using UiPath.Shared.ObjectLibrary.Attributes;
using UiPath.Shared.ObjectLibrary.Design;

namespace UiPath.Core.Activities.ScopeActivities
{
    /// <summary>
    /// The object library entry of the browser tab a browser scope attaches to.
    /// </summary>
    [ObjectRepositoryMetadata(typeof(MetadataProvider))]
    public class TargetBrowserReference : IObjectReference, IHasSelector
    {
        public InArgument<string> Selector { get; set; }
        public BrowserType BrowserType { get; set; }
        public string InformativeScreenshot { get; set; }
        public string Reference { get; set; }
        public string ContentHash { get; set; }

        /// <summary>
        /// The provider's own instance, so both views of the metadata always agree.
        /// </summary>
        internal static SerializationInfo SerializationInfo => MetadataProvider.Info;

        /// <summary>
        /// Null gives null. The entry shares the scope's Selector argument rather than copying it.
        /// </summary>
        public static TargetBrowserReference FromBrowserScope(BrowserScope browserScope)
        {
            return browserScope == null ? null : new TargetBrowserReference
            {
                Selector = browserScope.Selector,
                BrowserType = browserScope.BrowserType,
                InformativeScreenshot = browserScope.InformativeScreenshot,
                Reference = browserScope.Reference,
                ContentHash = browserScope.ContentHash,
            };
        }

        /// <summary>
        /// MemberwiseClone copies fields only; the copy shares its Selector argument with this one.
        /// </summary>
        internal TargetBrowserReference ShallowCopy() => (TargetBrowserReference)MemberwiseClone();

        IObjectReference IObjectReference.ShallowCopy() => ShallowCopy();

        /// <summary>
        /// Hands the library the serialization info of the type: the tab's selector, which the
        /// library's search looks for.
        /// </summary>
        internal sealed class MetadataProvider : IObjectRepositoryMetadataProvider
        {
            /// <summary>
            /// Only Selector is stored and searched; BrowserType is not among the stored
            /// attributes.
            /// </summary>
            internal static SerializationInfo Info { get; } = new SerializationInfo("TargetBrowser")
            {
                Attributes = new AttributeProcessing().Add(nameof(Selector), "//" + nameof(Selector), isSearchable: true),
            };

            public SerializationInfo SerializationInfo => Info;
        }
    }
}
