using System.Threading;
using System.Threading.Tasks;
using UiPath.Platform.ObjectLibrary;

namespace UiPath.Shared.ObjectLibrary
{
    /// <summary>
    /// Reads the object library: its objects, and the content of an object as the object that it
    /// was written from.
    /// </summary>
    internal interface ILibraryService
    {
        bool IsSupported(string featureKey = null);

        Task<LibraryObject> GetObject(string reference, CancellationToken ct);

        /// <summary>The nearest ancestor of the object that is of the type, or null.</summary>
        Task<LibraryObject> GetFirstParent(LibraryObject obj, string type, CancellationToken ct);

        Task<IObjectReference> FromLibraryObject(LibraryObject obj, SerializationInfo serInfo, CancellationToken ct);

        Task<IObjectReference> FromLibraryObject(LibraryObject obj, SerializationInfo serInfo, string contentName, CancellationToken ct);
    }
}
