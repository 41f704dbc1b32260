using System.Activities;
using UiPath.Shared.ObjectLibrary;
using UiPath.Shared.ObjectLibrary.Attributes;
using UiPath.Shared.ObjectLibrary.Design;

namespace UiPath.Core.Activities.ScopeActivities
{
    /// <summary>
    /// The object library entry of the window a window scope or a close window activity attaches to.
    /// </summary>
    [ObjectRepositoryMetadata(typeof(MetadataProvider))]
    public class TargetWindowReference : IObjectReference, IHasSelector
    {
        public InArgument<string> Selector { get; set; }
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
        public static TargetWindowReference FromWindowScope(WindowScope windowScope)
        {
            return windowScope == null ? null : new TargetWindowReference
            {
                Selector = windowScope.Selector,
                InformativeScreenshot = windowScope.InformativeScreenshot,
                Reference = windowScope.Reference,
                ContentHash = windowScope.ContentHash,
            };
        }

        /// <summary>
        /// Builds the same kind of entry as FromWindowScope, so a window scope and a close window
        /// activity can share one library entry. Null gives null.
        /// </summary>
        public static TargetWindowReference FromCloseWindow(CloseWindow closeWindow)
        {
            return closeWindow == null ? null : new TargetWindowReference
            {
                Selector = closeWindow.Selector,
                InformativeScreenshot = closeWindow.InformativeScreenshot,
                Reference = closeWindow.Reference,
                ContentHash = closeWindow.ContentHash,
            };
        }

        /// <summary>
        /// MemberwiseClone copies fields only; the copy shares its Selector argument with this one.
        /// </summary>
        internal TargetWindowReference ShallowCopy() => (TargetWindowReference)MemberwiseClone();

        IObjectReference IObjectReference.ShallowCopy() => ShallowCopy();

        /// <summary>
        /// Hands the library the serialization info of the type: the window's selector, which the
        /// library's search looks for.
        /// </summary>
        internal sealed class MetadataProvider : IObjectRepositoryMetadataProvider
        {
            /// <summary>
            /// Selector, stored under //Selector, is the only attribute and is searchable.
            /// </summary>
            internal static SerializationInfo Info { get; } = new SerializationInfo("TargetWindow")
            {
                Attributes = new AttributeProcessing().Add(nameof(Selector), "//" + nameof(Selector), isSearchable: true),
            };

            public SerializationInfo SerializationInfo => Info;
        }
    }
}
