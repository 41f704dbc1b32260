/*
 * Extends the library service with design-time operations on library objects addressed by string
 * references. It creates screens, elements and raw objects from object references, updates and
 * deletes them, adds or removes named content, searches for matches, and queries objects,
 * children, screens and apps through metadata and content filters. It also focuses an object,
 * shows reuse and edit-link dialogs, and answers read-only, enforcement, edit and auto-add checks.
 * All asynchronous members except the two dialog methods take a cancellation token.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using UiPath.Platform.ObjectLibrary;
using UiPath.Shared.ObjectLibrary;
using UiPath.Shared.Activities.Design.Business;

namespace UiPath.Shared.ObjectLibrary.Services
{
    internal interface IDesignLibraryService : ILibraryService
    {
        Task<LibraryObject> ToLibraryObject(IObjectReference source, LibraryObject dest, CancellationToken ct);

        Task DeleteContent(string reference, string contentName, CancellationToken ct);

        Task<LibraryObject> CreateElement(string name, string screenRef, IEnumerable<IObjectReference> sources, CancellationToken ct);

        /// <summary>
        /// Same as the other CreateElement overload, but the caller also gives a taxonomy type for
        /// the new element.
        /// </summary>
        Task<LibraryObject> CreateElement(
            string name,
            string taxonomyType,
            string screenRef,
            IEnumerable<IObjectReference> sources,
            CancellationToken ct);

        Task<LibraryObject> CreateScreen(string name, IEnumerable<IObjectReference> sources, CancellationToken ct);

        /// <summary>
        /// Unlike the element and screen methods, the caller supplies type, taxonomy and parent
        /// reference directly.
        /// </summary>
        Task<LibraryObject> CreateRawObject(string type, string taxonomy, string name, string parentRef, IEnumerable<IObjectReference> sources, CancellationToken ct);

        Task DeleteObject(string reference, CancellationToken ct);

        Task<bool> UpdateObject(string reference, IEnumerable<IObjectReference> sources, CancellationToken ct);

        Task AddContent(LibraryObject toObject, string contentName, string content, CancellationToken token);

        /// <summary>
        /// sourceId is optional and defaults to null.
        /// </summary>
        void FocusObject(string reference, string sourceId = default);

        Task<bool?> ShowReuseObjectDialog(string reference, bool addingToLibrary);

        Task<bool?> ShowEditLinkedObjectDialog(string reference, bool isReindicating);

        /// <summary>
        /// Looks for a match for indicatedNode of the given type, accepting candidates through
        /// isValidCandidate, and returns the result as a string.
        /// </summary>
        Task<string> Search(
            object indicatedNode,
            IObjectReference source,
            SearchCandidateCriteria isValidCandidate,
            string type,
            CancellationToken ct);

        bool IsEnforced();

        bool IsReadOnly();

        bool IsReadOnly(string reference);

        bool CanEditElement();

        bool IsAutoAddEnabled(string projectSettingKey);

        Task<IEnumerable<LibraryObject>> GetChildren(string parentRef, CancellationToken token);

        /// <summary>
        /// metadataFilter tests the bare LibraryObject, while objectFilter tests the object
        /// together with its content typed as T.
        /// </summary>
        Task<IEnumerable<ObjectWithContent<T>>> GetScreensAsync<T>(
            Func<LibraryObject, bool> metadataFilter,
            Func<ObjectWithContent<T>, bool> objectFilter,
            CancellationToken token)
            where T : IObjectReference;

        Task<IEnumerable<LibraryObject>> GetAppsAsync(
            Func<LibraryObject, bool> objectFilter,
            CancellationToken token);

        Task<ObjectWithContent<T>> GetObjectAsync<T>(
            string reference,
            CancellationToken token)
            where T : IObjectReference;

        /// <summary>
        /// Non-generic overload that returns only the library object, without typed content.
        /// </summary>
        Task<LibraryObject> GetObjectAsync(
            string reference,
            CancellationToken token);

        Task<IEnumerable<ObjectWithContent<T>>> GetObjectsAsync<T>(
            Func<LibraryObject, bool> metadataFilter,
            Func<ObjectWithContent<T>, bool> objectFilter,
            CancellationToken token)
            where T : IObjectReference;

        Task<string> GetAttribute(IObjectReference source, string attribute, CancellationToken token);
    }
}
