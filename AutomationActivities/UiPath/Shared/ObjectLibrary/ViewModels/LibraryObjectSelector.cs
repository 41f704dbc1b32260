/*
 * Base class for object selection entries registered with the object library. Each subclass
 * supplies names, a color, an icon resource, supported types and an Indicate action. Register
 * first asks separate contracts whether the host supports optional object recorder features. It
 * then builds one selector through the given constructor and fills the host's selection
 * description from it. The highlight, auto-capture and current-elements settings are added only
 * when the matching feature is available.
 */
namespace UiPath.Shared.ObjectLibrary.ViewModels
{
    using System;
    using System.Collections.Generic;
    using System.Threading;
    using System.Threading.Tasks;
    using UiPath.Shared.Contracts;
    using UiPath.Shared.ObjectLibrary.Design;
    using UiPath.Shared.ObjectLibrary.Services;
    using UiPath.Studio.Activities.Api.ObjectLibrary;

    internal abstract class LibraryObjectSelector
    {
        public const string SelectionContentName = "ObjectSelectionName";
        protected IDesignLibraryService _libraryService;

        public abstract string SelectionName { get; }

        public abstract string DisplayName { get; }

        public abstract string DisplayColor { get; }

        protected abstract string IconAssemblyComponentUri { get; }

        protected abstract string IconPackage { get; }

        public virtual string Description { get; }

        /// <summary>
        /// Defaults to no cancellation; subclasses can override it to supply their own token.
        /// </summary>
        protected virtual CancellationToken Cancellation { get; } = CancellationToken.None;

        protected virtual string RecordDisplayName { get; }

        protected virtual bool SupportsObjectRecorderHighlight => false;

        protected virtual bool SupportsObjectRecorderCurrentElements => false;

        protected abstract Task<bool?> Indicate(string selectionName, string reference);

        /// <summary>
        /// The icon bytes are converted on the first read of Value, which Register triggers once.
        /// </summary>
        public Lazy<byte[]> ContentIcon { get; private set; }

        /// <summary>
        /// Null by default and passed as is to the selection description.
        /// </summary>
        protected virtual IReadOnlyList<string> SupportedObjectTypes => null;

        public LibraryObjectSelector(IDesignLibraryService library)
        {
            _libraryService = library;
            // Lazy defers the conversion, so the abstract icon members are read only after the
            // subclass constructor has finished.
            ContentIcon = new Lazy<byte[]>(ConvertContentIcon);
        }

        private byte[] ConvertContentIcon()
        {
            return LibraryObjectEditor.ConvertContentIcon(IconAssemblyComponentUri, IconPackage);
        }

        internal static void Register(object apiObj, Func<DesignerContract, LibraryObjectSelector> selectorCtr)
        {
            // Each optional feature is checked against its own contract key before the main
            // registration runs.
            bool orHighlightSupported = new DesignerContract(apiObj, "ObjectRecorderHighlight").IsSupported();
            bool orAutoCaptureElementsSupported = new DesignerContract(apiObj, "AutoCaptureElements").IsSupported();
            bool orCurrentElementsSupported = new DesignerContract(apiObj, "ObjectRecorderCurrentElements").IsSupported();

            var contract = new DesignerContract(apiObj, ObjectRepositorySettings.FeatureKey);
            contract.TryInvoke(c =>
            {
                var selector = selectorCtr(contract);
                c.UnSafe().ObjectLibrary.Content.RegisterObjectSelection(x =>
                {
                    x.SelectionName = selector.SelectionName;
                    x.DisplayName = selector.DisplayName;
                    x.Description = selector.Description;
                    x.DisplayColor = selector.DisplayColor;
                    x.Icon = selector.ContentIcon.Value;
                    x.SupportedObjectTypes = selector.SupportedObjectTypes;
                    // Each indication builds a new selector from the constructor, so it shares no
                    // instance state with the selector used for registration.
                    x.OnIndicate = args => selectorCtr(contract).Indicate(args.SelectionName, args.ObjectReference);
                    // The recorder factory is fetched once here at registration, not on each
                    // recording.
                    x.GetObjectRecorderFactory = selector.GetObjectRecorderFactory();
                    x.RecordDisplayName = selector.RecordDisplayName;
                    // When a feature is absent, the matching description properties are left
                    // untouched.
                    if (orHighlightSupported)
                    {
                        RegisterHighlightSupport(x, selector);
                    }

                    if (orAutoCaptureElementsSupported)
                    {
                        RegisterAutoCaptureElements(x, selector);
                    }

                    if (orCurrentElementsSupported)
                    {
                        RegisterCurrentElementsSupport(x, selector);
                    }
                });
            });
        }

        /// <summary>
        /// A null return means no object recorder factory is offered; subclasses override this to
        /// provide one.
        /// </summary>
        protected virtual Func<object> GetObjectRecorderFactory()
        {
            return null;
        }

        /// <summary>
        /// A null return means no auto-capture factory is offered.
        /// </summary>
        protected virtual Func<object> GetAutoCaptureElementsFactory()
        {
            return null;
        }

        private static void RegisterHighlightSupport(IObjectSelectionDescription selectionDescription, LibraryObjectSelector objectSelector)
        {
            selectionDescription.SupportsObjectRecorderHighlight = objectSelector.SupportsObjectRecorderHighlight;
        }

        private static void RegisterAutoCaptureElements(IObjectSelectionDescription selectionDescription, LibraryObjectSelector objectSelector)
        {
            selectionDescription.GetAutoCaptureElementsFactory = objectSelector.GetAutoCaptureElementsFactory();
        }

        private static void RegisterCurrentElementsSupport(IObjectSelectionDescription selectionDescription, LibraryObjectSelector objectSelector)
        {
            selectionDescription.SupportsObjectRecorderCurrentElements = objectSelector.SupportsObjectRecorderCurrentElements;
        }
    }
}
