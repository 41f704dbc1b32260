using System.Activities;
using UiPath.Shared.ObjectLibrary;
using UiPath.Shared.ObjectLibrary.Attributes;
using UiPath.Shared.ObjectLibrary.Design;

namespace UiPath.Core.Activities.ScopeActivities
{
    /// <summary>
    /// The object library entry of the page an open browser activity opens.
    /// </summary>
    [ObjectRepositoryMetadata(typeof(MetadataProvider))]
    public class OpenBrowserReference : IObjectReference, IHasSelector
    {
        public InArgument<string> Selector { get; set; }
        public InArgument<string> Url { get; set; }
        public BrowserType BrowserType { get; set; }
        public string InformativeScreenshot { get; set; }
        public string Reference { get; set; }
        public string ContentHash { get; set; }

        internal static SerializationInfo SerializationInfo => MetadataProvider.Info;

        public static OpenBrowserReference FromOpenBrowser(OpenBrowser openBrowser)
        {
            return openBrowser == null ? null : new OpenBrowserReference
            {
                Url = openBrowser.Url,
                BrowserType = openBrowser.BrowserType,
                InformativeScreenshot = openBrowser.InformativeScreenshot,
                Reference = openBrowser.Reference,
                ContentHash = openBrowser.ContentHash,
            };
        }

        internal OpenBrowserReference ShallowCopy() => (OpenBrowserReference)MemberwiseClone();

        IObjectReference IObjectReference.ShallowCopy() => ShallowCopy();

        /// <summary>
        /// Hands the library the serialization info of the type: the page's address, which the
        /// library's search looks for (the activity names no selector).
        /// </summary>
        internal sealed class MetadataProvider : IObjectRepositoryMetadataProvider
        {
            internal static SerializationInfo Info { get; } = new SerializationInfo("OpenTargetBrowser")
            {
                Attributes = new AttributeProcessing().Add(nameof(Url), "//" + nameof(Url), isSearchable: true),
            };

            public SerializationInfo SerializationInfo => Info;
        }
    }
}
