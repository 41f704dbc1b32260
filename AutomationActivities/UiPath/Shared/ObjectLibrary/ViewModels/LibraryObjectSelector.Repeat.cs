/*
 * Describes one kind of object selection that the object library offers, and registers it with the
 * host. Register wraps the host object in an "ObjectRepositoryV1" contract and builds one
 * selector, whose names, color, icon, record name and recorder factory become the registered
 * description. Each indicate request builds a new selector from the same contract to do the
 * indicating.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using UiPath.Shared.ObjectLibrary.Services;
using UiPath.Shared.Contracts;

namespace UiPath.Shared.ObjectLibrary.ViewModels
{
    internal abstract class LibraryObjectSelector
    {
        protected IDesignLibraryService _libraryService;

        public abstract string SelectionName { get; }
        public abstract string DisplayName { get; }
        public abstract string DisplayColor { get; }

        public virtual string Description { get; }
        protected virtual string RecordDisplayName { get; }

        /// <summary>
        /// The icon is converted on the first read of Value and then reused.
        /// </summary>
        public Lazy<byte[]> ContentIcon { get; private set; }

        protected abstract string IconAssemblyComponentUri { get; }
        protected abstract string IconPackage { get; }

        protected virtual CancellationToken Cancellation { get; } = CancellationToken.None;
        protected abstract Task<bool?> Indicate(string selectionName, string reference);

        public LibraryObjectSelector(IDesignLibraryService library)
        {
            _libraryService = library;
            ContentIcon = new Lazy<byte[]>(ConvertContentIcon);
        }

        private byte[] ConvertContentIcon()
        {
            return LibraryObjectEditor.ConvertContentIcon(IconAssemblyComponentUri, IconPackage);
        }

        internal static void Register(object apiObj, Func<DesignerContract, LibraryObjectSelector> selectorCtr)
        {
            var contract = new DesignerContract(apiObj, "ObjectRepositoryV1");
            contract.TryInvoke(c =>
            {
                // This instance only supplies the registered description.
                LibraryObjectSelector selector = selectorCtr(contract);

                c.UnSafe().ObjectLibrary.Content.RegisterObjectSelection(d =>
                {
                    d.SelectionName = selector.SelectionName;
                    d.DisplayName = selector.DisplayName;
                    d.Description = selector.Description;
                    d.DisplayColor = selector.DisplayColor;
                    d.Icon = selector.ContentIcon.Value;
                    // A new selector is built for every indication.
                    d.OnIndicate = (args) => selectorCtr(contract).Indicate(args.SelectionName, args.ObjectReference);
                    d.GetObjectRecorderFactory = selector.GetObjectRecorderFactory();
                    d.RecordDisplayName = selector.RecordDisplayName;
                });
            });
        }

        protected virtual Func<object> GetObjectRecorderFactory()
        {
            // Null by default, which registers no recorder factory.
            return null;
        }
    }

}
