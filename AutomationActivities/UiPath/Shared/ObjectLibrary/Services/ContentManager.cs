/*
 * Connects the platform's object content hooks to the design library service for one object
 * reference type. A separate ContentManager<T> is registered under each content name that the
 * type's serialization info reports as compatible. Every read, write or recompute call builds a
 * new DesignLibraryService over the repository it is given, using the contract stored by Init.
 * Init must therefore run before any of those calls, and Register does this before handing the
 * manager to ObjectContentManager.Register.
 */
using System.Threading;
using System.Threading.Tasks;
using UiPath.Platform.ObjectLibrary;
using UiPath.Shared.Contracts;
using UiPath.Shared.ObjectLibrary.Design;
using UiPath.Shared.ObjectLibrary.Repositories;

namespace UiPath.Shared.ObjectLibrary.Services
{
    internal class ContentManager<T> : ObjectContentManager where T : class, IObjectReference, new()
    {
        private DesignerContract _contract;

        public void Init(DesignerContract contract)
        {
            _contract = contract;
        }

        public override async Task RecomputeContent(ObjectRepository repo, LibraryObject obj, string contentName, CancellationToken ct)
        {
            var libraryService = new DesignLibraryService(_contract, new DesignRepository(repo));
            // A new T instance is created only to supply the serialization info. The result is
            // cast with as, so content of another type reaches Recompute as null.
            var oldContent = await libraryService.FromLibraryObject(obj, new T().GetSerializationInfo(), contentName, ct) as T;

            await libraryService.Recompute(oldContent, obj, contentName, ct);
        }

        public override async Task<object> ReadContent(ObjectRepository repo, LibraryObject obj, string contentName, CancellationToken ct)
        {
            var libraryService = new DesignLibraryService(_contract, new DesignRepository(repo));
            return await libraryService.FromLibraryObject(obj, new T().GetSerializationInfo(), contentName, ct);
        }

        public override async Task WriteContent(ObjectRepository repo, LibraryObject obj, object content, CancellationToken ct)
        {
            var libraryService = new DesignLibraryService(_contract, new DesignRepository(repo));
            // The cast throws if the content does not implement IObjectReference.
            await libraryService.ToLibraryObject((IObjectReference)content, obj, ct);
        }
    }

    internal static class ContentManager
    {
        public static void Register<T>(DesignerContract contract) where T : class, IObjectReference, new()
        {
            var serializationInfo = new T().GetSerializationInfo();
            // Each content name gets its own manager, and every manager is initialized with the
            // same contract.
            foreach (var contentName in serializationInfo.GetCompatibleContentNames())
            {
                var manager = new ContentManager<T>();
                manager.Init(contract);
                ObjectContentManager.Register(manager, contentName);
            }
        }

        public static void Register<T>(object api) where T : class, IObjectReference, new()
        {
            // Wraps the raw API object in a contract keyed to the object repository feature, then
            // registers as above.
            Register<T>(new DesignerContract(api, ObjectRepositorySettings.FeatureKey));
        }
    }
}
