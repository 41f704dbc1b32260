/*
 * Turns workflow objects into entries of an object repository at design time, and finds existing
 * entries again. ToLibraryObject and Recompute run inside a repository transaction. Each object is
 * serialized to XAML, its image attributes are swapped for stored images, and its attributes,
 * content, hash and expression language are written before the commit. CreateElement and
 * CreateScreen first show the Studio create window, then create or update the target object and
 * serialize every source into it. Search looks entries up by the first searchable attribute and
 * falls back to an optional search service. Feature checks depend on the designer contract, which
 * is resolved lazily.
 */
using System;
using System.Activities;
using System.Activities.Expressions;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Xml.Linq;
using UiPath.Platform.ObjectLibrary;
using UiPath.Shared.Activities.Design;
using UiPath.Shared.Contracts;
using UiPath.Shared.ObjectLibrary.Repositories;
using UiPath.Shared.ObjectLibrary.Window.CreateSharedObject;
using UiPath.Studio.Activities.Api.ProjectProperties;

namespace UiPath.Shared.ObjectLibrary.Services
{
    internal class DesignLibraryService
        : LibraryService
        , IDesignLibraryService
    {
        /// <summary>
        /// Attribute name under which the project's expression language is stored next to
        /// serialized content.
        /// </summary>
        internal const string ExpressionLanguageAttribute = "ExpressionLanguage";
        private readonly ILibrarySearchService _searchService;
        private const string IdRef = "WorkflowViewState.IdRef";
        /// <summary>
        /// Together with the next field, this identifies the view-state IdRef attribute that
        /// NormalizeImages strips from every element before the XAML is stored.
        /// </summary>
        private static readonly XNamespace Sap2010Ns = "http://schemas.microsoft.com/netfx/2010/xaml/activities/presentation";
        private static readonly XName IdRefAttrName = Sap2010Ns + "WorkflowViewState.IdRef";
        /// <summary>
        /// Resolved with the "ObjectRepositoryV1" key on first access; it stays null when the
        /// repository-only constructor is used.
        /// </summary>
        private readonly Lazy<DesignerContract> _designerContract;
        /// <summary>
        /// Called on every DesignRepo access, so in the contract-based constructors
        /// DesignRepository.FromDesignerContract runs each time the repository is requested.
        /// </summary>
        private readonly Func<DesignRepository> _getRepo;
        private Studio.Activities.Api.ObjectLibrary.ILibraryService _designApi;

        internal DesignRepository DesignRepo => _getRepo();
        protected override AggregateRepository Repo => DesignRepo;
        /// <summary>
        /// The result is cached only once it is non-null; a null lookup is retried on the next
        /// access because ?? re-evaluates the right side.
        /// </summary>
        private Studio.Activities.Api.ObjectLibrary.ILibraryService DesignApi => _designApi ?? (_designApi = _designerContract?.Value?.TryInvoke(c => c.UnSafe().ObjectLibrary));

        #region CTORs
        /// <summary>
        /// No designer contract is created here, so DesignApi yields null and IsSupported returns
        /// false for this instance.
        /// </summary>
        public DesignLibraryService(DesignRepository repo) : base(repo)
        {
            _getRepo = () => repo;
            _cacheService = new NoCacheService();
        }

        public DesignLibraryService(Func<string, DesignerContract> contractRetriever)
            : this(contractRetriever, null)
        {
        }

        /// <summary>
        /// Any exception thrown while setting up the fields is traced and not rethrown, so
        /// construction always completes.
        /// </summary>
        public DesignLibraryService(Func<string, DesignerContract> contractRetriever, ILibrarySearchService searchService)
        {
            try
            {
                _designerContract = new Lazy<DesignerContract>(() => contractRetriever("ObjectRepositoryV1"));
                _getRepo = () => DesignRepository.FromDesignerContract(contractRetriever);

                if (searchService != null)
                {
                    // The search service receives a back-reference to this instance before it is
                    // stored, so its own lookups can go through this service.
                    searchService.Service = this;
                }
                _searchService = searchService;
                _cacheService = new NoCacheService();
            }
            catch (Exception ex)
            {
                Trace.TraceError(ex.ToString());
            }
        }

        public DesignLibraryService(DesignerContract contract)
            : this(contract, (ILibrarySearchService)null)
        {
        }

        public DesignLibraryService(DesignerContract contract, DesignRepository repo)
            : this(contract, repo, null)
        {
        }

        /// <summary>
        /// Chains to the contract-based setup and then replaces the repository factory, so the
        /// given repository is used while the contract still supplies the Studio API.
        /// </summary>
        public DesignLibraryService(DesignerContract contract, DesignRepository repo, ILibrarySearchService searchService)
            : this(contract, searchService)
        {
            _getRepo = () => repo;
        }

        /// <summary>
        /// Every contract key requested by the chained constructor is resolved through
        /// contract.With.
        /// </summary>
        public DesignLibraryService(DesignerContract contract, ILibrarySearchService searchService)
            : this(f => contract.With(f), searchService)
        {
        }

        #endregion

        /// <summary>
        /// Derives attributes from the serialized data and the source, then adds them one by one
        /// under the content name; cancellation is checked before each attribute.
        /// </summary>
        private async Task UpdateAttributes(ObjectRepository repo, StringBuilder data, IObjectReference source, SerializationInfo serInfo, string contentName, LibraryObject dest, CancellationToken ct)
        {
            var attrs = serInfo.Attributes?.Process(data, source) ?? Enumerable.Empty<Shared.ObjectLibrary.Attributes.ObjectAttribute>();

            foreach (var attr in attrs)
            {
                ct.ThrowIfCancellationRequested();

                await repo.AddAttribute(dest.Reference, contentName, attr.Name, attr.Value, ct);
            }
        }

        private Task<string> UpdateData(ObjectRepository repo, StringBuilder data, string contentName, LibraryObject dest, CancellationToken ct)
        {
            return repo.AddContent(dest.Reference, contentName, data.ToString(), ct);
        }

        /// <summary>
        /// Each image is stored in the repository, and the repository's local id for the stored
        /// image is returned to replace the image in the XAML.
        /// </summary>
        private Task<StringBuilder> UpdateImages(ObjectRepository repo, StringBuilder data, SerializationInfo serInfo, string contentName, LibraryObject dest, CancellationToken ct)
        {
            return UpdateImages(data, serInfo,
                async (imgData, flags) =>
                {
                    var imgRef = await repo.AddImage(dest.Reference, contentName, imgData, flags, ct);
                    return await repo.GetLocalId(imgRef, ct);
                }, ct);
        }

        /// <summary>
        /// Parses the XAML, collects image references while normalizing the tree, and saves them in
        /// Ordinal order through onSave. It then removes the original image attributes and writes
        /// the tree into a new StringBuilder; the caller's builder is left unchanged.
        /// </summary>
        private static async Task<StringBuilder> UpdateImages(StringBuilder data, SerializationInfo serInfo,
            Func<byte[], ImageFlags, Task<string>> onSave, CancellationToken ct)
        {
            var xml = XDocument.Parse(data.ToString());
            // ToList forces the lazy NormalizeImages traversal to finish, so IdRef removal and
            // image element insertion are done before any image is saved.
            var images = NormalizeImages(xml.Root, null, serInfo.Images, ct).ToList();

            foreach (var imgRef in images.OrderBy(a => a.Ordinal))
            {
                ct.ThrowIfCancellationRequested();

                await imgRef.Save(onSave);
            }

            // The System.Xml.Linq Remove extension detaches each collected attribute from its
            // parent, after onSave has consumed it.
            images.Select(a => a.OriginalAttribute).Where(a => a != null).Remove();
            data = new StringBuilder();

            using (var writer = new StringWriter(data))
            {
                xml.Save(writer, SaveOptions.OmitDuplicateNamespaces);
                writer.Flush();
            }

            return data;
        }

        /// <summary>
        /// Yields image references depth-first, attributes before child elements. Image elements
        /// that NormalizeImage adds to elm are among its Elements() when the child loop runs, so
        /// they are traversed as well.
        /// </summary>
        private static IEnumerable<ImageRef> NormalizeImages(XElement elm, string parentPath, ImageProcessing images, CancellationToken ct)
        {
            // The root gets "/" and its children are prefixed with it. A root child named Target
            // becomes "//Target", and its attribute Image is processed as "//Target/Image".
            var currentPath = string.IsNullOrEmpty(parentPath) ? "/" : parentPath + "/" + elm.Name.LocalName;

            // Iterating over a snapshot allows attributes to be removed from the element inside
            // the loop.
            foreach (var attr in elm.Attributes().ToList())
            {
                ct.ThrowIfCancellationRequested();

                if (attr.Name == IdRefAttrName)
                {
                    attr.Remove();
                    continue;
                }

                var img = NormalizeImage(attr, elm, currentPath, images);

                if (img != null)
                {
                    yield return img;
                }
            }

            foreach (var img in elm.Elements().SelectMany(a => NormalizeImages(a, currentPath, images, ct)))
            {
                yield return img;
            }
        }

        /// <summary>
        /// Returns null when no image processing is configured or the attribute path is not
        /// recognized. Otherwise any image element produced is appended to the attribute's owning
        /// element.
        /// </summary>
        private static ImageRef NormalizeImage(XAttribute attr, XElement elm, string parentPath, ImageProcessing images)
        {
            var path = parentPath + "/" + attr.Name.LocalName;

            var imgRef = images?.Process(path, attr);

            if (imgRef?.ImageElement != null)
            {
                elm.Add(imgRef.ImageElement);
            }

            return imgRef;
        }

        /// <summary>
        /// Extracts images from all sources concurrently and flattens the results in source order.
        /// </summary>
        protected async Task<IEnumerable<byte[]>> ExtractImages(IEnumerable<IObjectReference> sources, CancellationToken ct)
        {
            return (
                await Task.WhenAll(sources.Select(a => ExtractImages(a, ct)))
                ).SelectMany(a => a);
        }

        /// <summary>
        /// Extracts the images from the Xaml
        /// </summary>
        /// <param name="source"></param>
        /// <param name="ct"></param>
        /// <returns></returns>
        public static async Task<IEnumerable<byte[]>> ExtractImages(IObjectReference source, CancellationToken ct)
        {
            ct.ThrowIfCancellationRequested();

            var srInfo = source.GetSerializationInfo();
            var data = Serialize(source);
            var result = new List<byte[]>();
            await UpdateImages(data, srInfo, (a, b) =>
            {
                result.Add(a);
                return Task.FromResult(string.Empty);
            }, ct);

            return result;
        }

        #region Serialization

        /// <summary>
        /// Returns null when either argument is null. The existing content under the source's
        /// content name is deleted before everything is rewritten, and nothing is visible until the
        /// commit.
        /// </summary>
        public async Task<LibraryObject> ToLibraryObject(IObjectReference source, LibraryObject dest, CancellationToken ct)
        {
            if (source == null || dest == null)
            {
                return null;
            }

            using (var trans = await DesignRepo.BeginTransaction(dest.Reference, ct))
            {
                var repo = trans.Repo;
                var serInfo = source.GetSerializationInfo();
                var contentName = serInfo.GetContentName(source);

                await repo.DeleteContent(dest.Reference, contentName, ct);

                // The hash is generated before serialization so that the serialized content
                // carries it.
                var contentHash = await repo.GenerateHash(source, ct);

                // Background hashes are used for contributed objects building
                // To avoid changing source object's hash, store it as a variable and assign it back after the serialization
                source.ContentHash = contentHash;

                var content = Serialize(source);
                // Images are replaced before attributes and data are written, so both see the
                // repository's local image ids.
                content = await UpdateImages(repo, content, serInfo, contentName, dest, ct);

                await UpdateAttributes(repo, content, source, serInfo, contentName, dest, ct);
                await UpdateData(repo, content, contentName, dest, ct);

                await repo.SetContentHash(dest.Reference, contentName, contentHash, ct);

                // Stored only when some InArgument property holds a text expression; otherwise no
                // language attribute is written.
                var expressionLanguage = GetExpressionsLanguage(source);
                if (expressionLanguage != null)
                {
                    await repo.AddAttribute(dest.Reference, contentName, ExpressionLanguageAttribute,
                        expressionLanguage, ct);
                }

                await trans.Commit();
                // The source's reference is set only after a successful commit. An exception
                // earlier disposes the transaction without committing and leaves Reference
                // untouched.
                source.Reference = dest.Reference;
                source.ContentHash = contentHash;
                return dest;
            }
        }

        /// <summary>
        /// Rewrites only attributes, hash and expression language for an explicit content name.
        /// Content and images are not deleted or re-stored, and the source's existing ContentHash
        /// is stored instead of a new one.
        /// </summary>
        public async Task<LibraryObject> Recompute(IObjectReference source, LibraryObject dest, string contentName, CancellationToken ct)
        {
            if (source == null || dest == null)
            {
                return null;
            }

            using (var trans = await DesignRepo.BeginTransaction(dest.Reference, ct))
            {
                var repo = trans.Repo;
                var serInfo = source.GetSerializationInfo();

                var content = Serialize(source);

                await UpdateAttributes(repo, content, source, serInfo, contentName, dest, ct);
                await repo.SetContentHash(dest.Reference, contentName, source.ContentHash, ct);

                var expressionLanguage = GetExpressionsLanguage(source);
                if (expressionLanguage != null)
                {
                    await repo.AddAttribute(dest.Reference, contentName, ExpressionLanguageAttribute,
                        expressionLanguage, ct);
                }

                await trans.Commit();
                return dest;
            }
        }
        #endregion

        public Task<IEnumerable<LibraryObject>> GetChildren(string parentRef, CancellationToken token)
            => Repo.Enumerate(parentRef, token);

        /// <summary>
        /// Returns null for a null object or one without text-expression arguments; otherwise
        /// returns the project's expression language name read from the designer contract.
        /// </summary>
        private string GetExpressionsLanguage(object obj)
        {
            if (obj == null || !HasExpressionsInArgs(obj))
            {
                return null;
            }

            return _designerContract.Value.TryInvoke(c =>
                GetExpressionsLanguage(c.UnSafe()?.ProjectPropertiesService));
        }

        /// <summary>
        /// Casts the project setting to the ExpressionLanguage enum and stores the enum member
        /// name.
        /// </summary>
        private string GetExpressionsLanguage(Studio.Activities.Api.ProjectProperties.IProjectPropertiesService properties)
            => ((ExpressionLanguage)properties.GetExpressionLanguage()).ToString();

        /// <summary>
        /// Reflects over public instance properties whose type derives from InArgument, which
        /// includes generic InArgument&lt;T&gt; properties, and reads each value.
        /// </summary>
        private bool HasExpressionsInArgs(object obj)
        {
            var argumentProperties = obj.GetType()
                .GetProperties(BindingFlags.Instance | BindingFlags.Public)
                .Where(a => typeof(InArgument).IsAssignableFrom(a.PropertyType));
            foreach (var argument in argumentProperties)
            {
                var inArgument = argument.GetValue(obj) as InArgument;
                if (inArgument != null && inArgument.Expression is ITextExpression)
                {
                    // Only one of the InArgument-typed objects needs to have an expression and dictate the ExpressionLanguage.
                    return true;
                }
            }
            return false;
        }

        #region CreateObject

        public Task<LibraryObject> CreateElement(string name, string screenRef, IEnumerable<IObjectReference> sources, CancellationToken ct)
            => CreateObject("Element", name, screenRef, sources, ct);

        public Task<LibraryObject> CreateScreen(string name, IEnumerable<IObjectReference> sources, CancellationToken ct)
            => CreateObject("Screen", name, null, sources, ct);

        /// <summary>
        /// Creates the object directly from the given values without showing a dialog. The
        /// repository add runs inside a Studio edit scope on the parent, and the sources are
        /// serialized afterwards, outside that scope.
        /// </summary>
        public async Task<LibraryObject> CreateRawObject(string type, string taxonomy, string name, string parentRef,
            IEnumerable<IObjectReference> sources, CancellationToken ct)
        {
            // Null when the repository is not a DesignRepository; that null is passed on to
            // BeginEditAsync and NotifyObjectChanged.
            var sourceId = (Repo as DesignRepository)?.WritableSourceId;
            // Must be created before creating objects so that the statistics are written correctly
            var obj = new LibraryObject(type)
            {
                Name = name,
                CreatedBy = new List<string> { typeof(LibraryService).Assembly.FullName },
                ParentRef = parentRef,
                TaxonomyType = taxonomy
            };

            LibraryObject result;
            using (await DesignApi.Objects.BeginEditAsync(sourceId, new[] { obj.ParentRef }))
            {
                result = await Repo.Add(obj, ct, parentRef);
            }

            foreach (var source in sources)
            {
                await ToLibraryObject(source, result, ct);
            }

            DesignApi?.Objects?.NotifyObjectChanged((Repo as DesignRepository)?.WritableSourceId, result.Reference);
            return result;
        }

        /// <summary>
        /// Gathers every source's images and distinct content names so the create window can
        /// preview them. The user's choice then decides between creating a new object and updating
        /// an existing one, after which all sources are serialized into it.
        /// </summary>
        private async Task<LibraryObject> CreateObject(string type, string name, string parentRef,
            IEnumerable<IObjectReference> sources, CancellationToken ct)
        {
            var images = (await ExtractImages(sources, ct)).ToList();
            // With null sources the list of content names is empty rather than an exception.
            var content = (sources?.Select(a => a.GetSerializationInfo().GetContentName(a)).Distinct() ?? Enumerable.Empty<string>()).ToList();

            var criteria = await DesignApi.Objects.ShowCreateWindow(crit =>
            {
                crit.Name = name;
                crit.Type = type;
                crit.ParentRef = parentRef;
                crit.Images = images;
                crit.Content = content;
            });

            if (criteria == null)
            {
                // A null result from the create window means no object is created and no source is
                // serialized.
                return null; // Cancelled
            }

            var sourceId = (Repo as DesignRepository)?.WritableSourceId;

            LibraryObject result;
            // Without an ObjectRef the window asked for a new object; otherwise an existing object
            // was chosen and is updated in place.
            if (criteria.ObjectRef == null)
            {
                // Must be created before creating objects so that the statistics are written correctly
                var obj = new LibraryObject(criteria.Type)
                {
                    Reference = criteria.ObjectRef,
                    Name = criteria.Name,
                    CreatedBy = new List<string> { typeof(LibraryService).Assembly.FullName },
                    Description = criteria.Description,
                    ParentRef = criteria.ParentRef,
                    TaxonomyType = criteria.TaxonomyType
                };

                using (await DesignApi.Objects.BeginEditAsync(sourceId, new[] { obj.ParentRef }))
                {
                    result = await Repo.Add(obj, ct, criteria.ParentRef);
                }
            }
            else
            {
                var obj = await Repo.Get(criteria.ObjectRef, ct);
                // Update fields
                obj.Name = criteria.Name;
                // A null description from the window keeps the existing one, while name and
                // taxonomy are always overwritten.
                obj.Description = criteria.Description ?? obj.Description;
                obj.TaxonomyType = criteria.TaxonomyType;

                // The edit scope covers both the parent and the object itself because an existing
                // object is modified.
                using (await DesignApi.Objects.BeginEditAsync(sourceId, new[] { obj.ParentRef, obj.Reference }))
                {
                    result = await Repo.Update(obj, ct);
                }
            }

            foreach (var source in sources)
            {
                await ToLibraryObject(source, result, ct);
            }

            // Studio is notified of the change and the result is focused only after all sources
            // have been serialized.
            DesignApi?.Objects?.NotifyObjectChanged((Repo as DesignRepository)?.WritableSourceId, result.Reference);
            DesignApi?.Objects?.Focus(sourceId, result.Reference);
            return result;
        }

        #endregion

        #region Search

        /// <summary>
        /// Uses the first searchable attribute of the serialized source and queries each compatible
        /// content name in turn. It returns the first entry that passes both the equality check and
        /// the optional candidate predicate, which defaults to accepting. With no attribute value
        /// or no match, it delegates to the search service or returns null.
        /// </summary>
        public async Task<string> Search(object indicatedNode, IObjectReference source, SearchCandidateCriteria isValidCandidate, string type, CancellationToken ct)
        {
            var serInfo = source.GetSerializationInfo();
            ct.ThrowIfCancellationRequested();

            var attribute = (serInfo.Attributes?.Process(Serialize(source), source) ?? Enumerable.Empty<Shared.ObjectLibrary.Attributes.ObjectAttribute>())
                .FirstOrDefault(a => a.IsSearchable);

            if (attribute?.Value != null)
            {
                var contents = serInfo.GetCompatibleContentNames();
                foreach (var content in contents)
                {
                    foreach (var entry in await DesignRepo.Search(content, attribute.Name, attribute.Value, type, ct))
                    {
                        if (!await AreSearchEqual(source, entry, ct))
                        {
                            continue;
                        }

                        if (await (isValidCandidate?.Invoke(DesignRepo, entry, content, attribute.Value, ct) ?? Task.FromResult(true)))
                        {
                            return entry;
                        }
                    }
                }
            }

            return
                await (_searchService?.Search(indicatedNode, type, serInfo, ct) ?? Task.FromResult<string>(null));
        }

        /// <summary>
        /// Sources that do not implement IObjectReferenceEquatable accept every candidate. A
        /// candidate that cannot be loaded is rejected; otherwise it is deserialized with the
        /// source's serialization info and compared with the source.
        /// </summary>
        private async Task<bool> AreSearchEqual(IObjectReference source, string candidateRef, CancellationToken ct)
        {
            if (!(source is IObjectReferenceEquatable sourceEq))
            {
                return true;
            }

            var candidateObj = await DesignRepo.Get(candidateRef, ct);
            if (candidateObj == null)
            {
                return false;
            }

            var parsedCandidate = await FromLibraryObject(candidateObj, source.GetSerializationInfo(), ct);
            return sourceEq.Equals(parsedCandidate);
        }

        #endregion

        #region Misc

        /// <summary>
        /// Focuses the referenced object in Studio; a null sourceId is passed through unchanged.
        /// </summary>
        public void FocusObject(string reference, string sourceId = null)
        {
            DesignApi.Objects.Focus(sourceId, reference);
        }

        /// <summary>
        /// Both dialog methods return the Studio result, where null is a possible answer distinct
        /// from true and false.
        /// </summary>
        public Task<bool?> ShowReuseObjectDialog(string reference, bool addingToLibrary)
        {
            return DesignApi.Objects.ShowReuseObjectDialog(reference, addingToLibrary);
        }

        public Task<bool?> ShowEditLinkedObjectDialog(string reference, bool isReindicating)
        {
            return DesignApi.Objects.ShowEditLinkedObjectDialog(reference, isReindicating);
        }

        /// <summary>
        /// Caches the IsEnforced result after its first computation, including a false result.
        /// </summary>
        private bool? _isEnforced;
        /// <summary>
        /// True only when IsSupported holds and both the ModernBehavior and DesignTimeEnforced
        /// settings are true; a missing setting counts as false. Later calls return the cached
        /// value without querying the contract again.
        /// </summary>
        public bool IsEnforced()
        {
            if (!_isEnforced.HasValue)
            {
                var isSupported =
                    IsSupported() &&
                    _designerContract.Value.With("StudioDesignSettingsV1").TryInvoke<bool?>(c => c.UnSafe().StudioDesignSettings?.ModernBehavior).GetValueOrDefault() &&
                    _designerContract.Value.With("ObjectRepositoryV1").TryInvoke<bool?>(c => c.UnSafe().ObjectLibrary?.DesignTimeEnforced).GetValueOrDefault();

                _isEnforced = isSupported;
            }

            return _isEnforced.Value;
        }

        /// <summary>
        /// Checks the base contract when featureKey is null or empty, otherwise the contract for
        /// that key. The result is true only if that check passes and ModernBehavior is exactly
        /// true. Without a designer contract, every check is false.
        /// </summary>
        public override bool IsSupported(string featureKey = null)
        {
            var supported = string.IsNullOrEmpty(featureKey)
                ? _designerContract?.Value?.IsSupported() == true
                : _designerContract?.Value?.With(featureKey)?.IsSupported() == true;
            return supported
                && _designerContract?.Value?.With("StudioDesignSettingsV1").TryInvoke<bool?>(c => c.UnSafe().StudioDesignSettings?.ModernBehavior) == true;
        }

        #endregion
    }
}
