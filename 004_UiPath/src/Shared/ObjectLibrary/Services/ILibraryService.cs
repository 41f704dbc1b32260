using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using UiPath.Platform.ObjectLibrary;
using UiPath.Shared.ObjectLibrary.Repositories;

namespace UiPath.Shared.ObjectLibrary.Services
{
   
    /// <summary>
    /// Adds design-time creation, deletion, lookup and dialog operations on top of ILibraryService.
    /// </summary>
    internal interface IDesignLibraryService : ILibraryService
    {
        
        Task<LibraryObject> ToLibraryObject(IObjectReference source, LibraryObject dest, CancellationToken ct);

        Task DeleteContent(string reference, string contentName, CancellationToken ct);

        Task<LibraryObject> CreateElement(string name, string screenRef, IEnumerable<IObjectReference> sources, CancellationToken ct);

        Task<LibraryObject> CreateScreen(string name, IEnumerable<IObjectReference> sources, CancellationToken ct);

        Task<LibraryObject> CreateRawObject(string type, string taxonomy, string name, string parentRef, IEnumerable<IObjectReference> sources, CancellationToken ct);

        /// <summary>
        /// sourceId is optional and defaults to null when only the object reference is known.
        /// </summary>
        void FocusObject(string reference, string sourceId = null);

        /// <summary>
        /// The nullable result gives the dialog three outcomes: true, false or null.
        /// </summary>
        Task<bool?> ShowReuseObjectDialog(string reference, bool addingToLibrary);

        /// <summary>
        /// The nullable result gives three outcomes, like ShowReuseObjectDialog.
        /// </summary>
        Task<bool?> ShowEditLinkedObjectDialog(string reference, bool isReindicating);

        /// <summary>
        /// Candidates are filtered through isValidCandidate, which is awaited per candidate
        /// reference.
        /// </summary>
        Task<string> Search(object indicatedNode, IObjectReference source, SearchCandidateCriteria isValidCandidate, string type, CancellationToken ct);

        bool IsEnforced();

        Task<IEnumerable<LibraryObject>> GetChildren(string parentRef, CancellationToken token);
    }

    internal interface ILibrarySearchService
    {
        DesignLibraryService Service { get; set; }

        System.Func<string, bool> OnIsContentCompatible { get; set; }

        Task<string> Search(object node, string type, SerializationInfo serInfo, CancellationToken ct);
    }

    /// <summary>
    /// Async filter deciding whether a candidate reference with the given content name matches the
    /// current selector.
    /// </summary>
    internal delegate Task<bool> SearchCandidateCriteria(DesignRepository repo, string candidateReference, string contentName, string currentSelector, CancellationToken ct);
}
