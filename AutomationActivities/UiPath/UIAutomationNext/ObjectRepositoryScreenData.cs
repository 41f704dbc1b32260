using System.Activities;
using UiPath.Shared.ObjectLibrary;
using UiPath.Shared.ObjectLibrary.Attributes;
using UiPath.Shared.ObjectLibrary.Design;
using UiPath.UIAutomationNext.Contracts;

namespace UiPath.UIAutomationNext
{
    /// <summary>
    /// A screen of the object repository as the modern activities keep it: the application and the
    /// variables its arguments use. Older entries hold a bare TargetApp, which stays readable.
    /// </summary>
    [ObjectRepositoryMetadata(typeof(MetadataProvider))]
    public class ObjectRepositoryScreenData : ObjectRepositoryData, IObjectRepositoryScreenData
    {
        private const string AppPath = "//" + nameof(ObjectRepositoryScreenData) + "." + nameof(TargetApp) + "/" + nameof(TargetApp) + "/";

        /// <summary>
        /// The application's selector, which the library's search looks for, its page, file path
        /// and title, and its icon, kept apart.
        /// </summary>
        internal static SerializationInfo SerializationInfo { get; } =
            new(nameof(ObjectRepositoryScreenData), nameof(TargetApp))
            {
                Attributes = new AttributeProcessing()
                    .Add("Selector", AppPath + nameof(TargetApp.Selector), isSearchable: true)
                    .Add("Url", AppPath + nameof(TargetApp.Url))
                    .Add("FilePath", AppPath + nameof(TargetApp.FilePath))
                    .Add("Title", AppPath + nameof(TargetApp.Title)),
                Images = new ImageProcessing().Add(AppPath + nameof(TargetApp.IconBase64)),
            };

        /// <summary>The content names an application card can be made from, this one first.</summary>
        public static IReadOnlyList<string> CompatibleContentNames { get; } =
            SerializationInfo.GetCompatibleContentNames().ToList();

        public TargetApp TargetApp { get; set; }

        /// <summary>
        /// Wraps an application for the repository under its own reference; null for no
        /// application.
        /// </summary>
        internal static ObjectRepositoryScreenData FromTargetApp(IObjectReference targetApp)
        {
            if (targetApp == null)
            {
                return null;
            }

            return new ObjectRepositoryScreenData
            {
                TargetApp = targetApp as TargetApp,
                Reference = targetApp.Reference,
                ContentHash = targetApp.ContentHash
            };
        }

        protected override IEnumerable<InArgument<string>> GetArguments()
        {
            if (TargetApp == null)
            {
                return Enumerable.Empty<InArgument<string>>();
            }

            return new[] { TargetApp.Selector, TargetApp.Url, TargetApp.FilePath, TargetApp.Arguments, TargetApp.WorkingDirectory };
        }

        /// <summary>Hands the library the serialization info of the type.</summary>
        private sealed class MetadataProvider : IObjectRepositoryMetadataProvider
        {
            public SerializationInfo SerializationInfo => ObjectRepositoryScreenData.SerializationInfo;
        }
    }
}
