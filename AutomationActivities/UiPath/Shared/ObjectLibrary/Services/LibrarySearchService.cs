using System;
using System.Collections.Generic;
using System.Linq;
using System.Diagnostics;
using System.Threading;
using System.Threading.Tasks;
using UiPath.Platform.ObjectLibrary;
using UiPath.Shared.ObjectLibrary.Repositories;
using UiPath.Shared.ObjectLibrary.Services;

namespace UiPath.Shared.ObjectLibrary.Services
{
    internal class LibrarySearchService : ILibrarySearchService
    {
        #region Accessors

        /// <summary>
        /// The design library service this instance is servicing.
        /// </summary>
        public DesignLibraryService Service { get; set; }

        /// <summary>
        /// The library searched, which the design library service hands over when it is created.
        /// </summary>
        public Task<DesignRepository> Repository { get; set; }

        #endregion

        #region Constructor

        /// <summary>
        /// Creates a new instance without required content names.
        /// </summary>
        /// <param name="uiNodeProvider">The provider used to build UI nodes from selectors.</param>
        public LibrarySearchService(IUiNodeProvider uiNodeProvider) : this(uiNodeProvider, null) { }

        public LibrarySearchService(DesignLibraryService service, IUiNodeProvider uiNodeProvider, IEnumerable<string> requiredContentNames)
        {
            try
            {
                this.Service = service;
                this._uiNodeProvider = uiNodeProvider;
                // A null list becomes empty, which disables the content filter in
                // IsValidCandidate.
                this._requiredContentNames = requiredContentNames ?? new List<string>(0);
            }
            catch (Exception ex) { Trace.TraceError(ex.ToString()); }
        }

        /// <summary>
        /// Leaves Service unset; the design library service that takes this search sets Repository.
        /// </summary>
        public LibrarySearchService(IUiNodeProvider uiNodeProvider, IEnumerable<string> requiredContentNames)
        {
            try
            {
                this._uiNodeProvider = uiNodeProvider;
                this._requiredContentNames = requiredContentNames ?? new List<string>(0);
            }
            catch (Exception ex) { Trace.TraceError(ex.ToString()); }
        }

        #endregion

        #region Methods

        /// <summary>
        /// Returns the reference of the library object that matches the given node.
        /// </summary>
        public async Task<string> Search(object node, string type, SerializationInfo serInfo, CancellationToken ct)
        {
            // Returns null without searching when no node provider was supplied or the node is
            // null, so callers must treat null as both "no match" and "cannot search".
            if (this._uiNodeProvider == null || null == node) { return null; }

            var repo = await this.Repository;
            // Roots come from enumerating with a null reference; their subtrees are collected in
            // parallel, and the roots themselves are not added to the candidate list.
            var allLibraryObjects = (await Task.WhenAll
                (
                    from app in await repo.Enumerate(null, ct)
                    select Enumerate(app, ct)
                )).SelectMany(o => o);
            var filteredObjects = await FilterObjects(allLibraryObjects, type, ct);
            // Only the filtered objects are used to build the selector tree that the node is
            // matched against.
            var tree = await SelectorPrefixTree.FromObjects(repo, serInfo, filteredObjects, this._uiNodeProvider, IsContentCompatible, ct);
            var nodeToFind = await tree.Search(node, type);
            return nodeToFind?.LibraryObject?.Reference;
        }

        private bool IsContentCompatible(string content)
        {
            // With no handler assigned, every content is treated as compatible.
            return this.OnIsContentCompatible?.Invoke(content) ?? true;
        }

        public Func<string, bool> OnIsContentCompatible { get; set; }

        /// <summary>
        /// Filters the objects to those of the given type whose content is all within the required content list.
        /// </summary>
        private async Task<IEnumerable<LibraryObject>> FilterObjects(IEnumerable<LibraryObject> objects, string type, CancellationToken ct)
        {
            var lst = new List<LibraryObject>();

            foreach (var obj in objects)
            {
                if (await IsValidCandidate(obj, type, ct)) lst.Add(obj);
            }

            return lst;
        }

        /// <summary>
        /// An object qualifies only when its type matches exactly. When required names are given,
        /// it must also have no content name outside that list. An object with no content at all
        /// still qualifies.
        /// </summary>
        private async Task<bool> IsValidCandidate(LibraryObject obj, string type, CancellationToken ct)
        {
            if (obj.Type != type) return false;
            if (this._requiredContentNames.IsNullOrEmpty()) return true;

            //check that the object has no content outside the required list
            return
                    (await (await Repository).EnumerateContent(obj.Reference, ct)).
                    Except(this._requiredContentNames).
                    Any() == false;
        }

        /// <summary>
        /// Walks the repository depth first and returns every descendant of the given object, but
        /// not the object itself. Each level waits for the previous one, so deep libraries cost one
        /// repository call per object.
        /// </summary>
        private async Task<IEnumerable<LibraryObject>> Enumerate(LibraryObject obj, CancellationToken ct)
        {
            var all = new List<LibraryObject>();

            var children = await (await Repository).Enumerate(obj.Reference, ct);
            all.AddRange(children);
            foreach (var child in children)
            {
                all.AddRange(await Enumerate(child, ct));
            }

            return all;
        }

        #endregion

        #region Members

        private readonly IUiNodeProvider _uiNodeProvider;

        private readonly IEnumerable<string> _requiredContentNames;

        #endregion
    }
}
