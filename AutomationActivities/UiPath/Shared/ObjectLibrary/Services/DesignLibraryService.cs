/*
 * Writes design-time objects into a design repository, reads them back as typed objects, searches
 * for matching entries, and drives the Studio object-library dialogs and change notifications. The
 * repository task comes from a factory that each constructor sets; DesignRepo runs it once and
 * caches the task, and the base Repo and an optional search service share it. On write, a source
 * is serialized to XML, its images are stored and their attributes replaced by image elements,
 * searchable attributes and the final XML are stored, and the content hash is set, all inside one
 * transaction that is then committed. Create and update paths open a dialog or an edit scope on
 * the parent, add or update the object, write each source through ToLibraryObject, then notify
 * Studio. Feature checks that depend on the designer contract are computed on first use and cached
 * in nullable fields.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Xml.Linq;
using System.Text;
using System.Text.Json;
using UiPath.Platform.ObjectLibrary;
using UiPath.Shared.Contracts;
using UiPath.Shared.ObjectLibrary.Attributes;
using UiPath.Shared.ObjectLibrary.Design;
using UiPath.Shared.ObjectLibrary.Repositories;
using UiPath.Studio.Activities.Api.ProjectProperties;
using UiPath.Studio.Activities.Api;
using UiPath.Studio.Activities.Api.ObjectLibrary;
using UiPath.Studio.Activities.Api.Settings;
using UiPath.UIAutomationNext.Extensions;

namespace UiPath.Shared.ObjectLibrary.Services
{
    internal class DesignLibraryService : LibraryService, IDesignLibraryService
    {
        /// <summary>
        /// Attribute name that stores the project expression language on content; it is written
        /// only when the source has an InArgument holding a text expression.
        /// </summary>
        internal const string ExpressionLanguageAttribute = "ExpressionLanguage";
        private const string IdRef = "WorkflowViewState.IdRef";

        /// <summary>
        /// Workflow designer view-state namespace; attributes with the IdRef name in it are removed
        /// from the serialized XML before images are processed.
        /// </summary>
        private static readonly XNamespace Sap2010Ns = "http://schemas.microsoft.com/netfx/2010/xaml/activities/presentation";
        private static readonly XName IdRefAttrName = Sap2010Ns + "WorkflowViewState.IdRef";

        /// <summary>
        /// Guards the first run of the repository factory so that threads reading DesignRepo at the
        /// same time all get one shared task.
        /// </summary>
        private readonly object _syncLock = new object();

        private readonly ILibrarySearchService _searchService;

        /// <summary>
        /// Resolves the contract with the object-repository feature key on first use; the
        /// repository-only constructor leaves this field null, which is why most reads use the
        /// null-conditional operator.
        /// </summary>
        private readonly Lazy<DesignerContract> _designerContract;
        /// <summary>
        /// Produces the repository task on first access to DesignRepo; the runtime constructor
        /// replaces it after the chained constructor has run.
        /// </summary>
        private readonly Func<Task<DesignRepository>> _getRepo;
        /// <summary>
        /// Cached repository task; null until DesignRepo is first read, and reset to null by the
        /// runtime constructor so its new factory is used.
        /// </summary>
        private Task<DesignRepository> _repo;
        /// <summary>
        /// Cached result of IsEnforced; null means not yet computed.
        /// </summary>
        private bool? _isEnforced;
        /// <summary>
        /// Cached result of CanEditElement; null means not yet computed.
        /// </summary>
        private bool? _canEditElement;
        /// <summary>
        /// Cached Studio object-library API, filled by DesignApi.
        /// </summary>
        private Studio.Activities.Api.ObjectLibrary.ILibraryService _designApi;

        /// <summary>
        /// Uses double-checked locking: an unlocked fast path for the common case, then a recheck
        /// under the lock. Later callers await the same cached task and so see its result or its
        /// failure.
        /// </summary>
        internal Task<DesignRepository> DesignRepo
        {
            get
            {
                if (_repo != null)
                {
                    return _repo;
                }

                lock (_syncLock)
                {
                    if (_repo == null)
                    {
                        _repo = _getRepo();
                    }
                }

                return _repo;
            }
        }

        /// <summary>
        /// Points the base class at the design repository; each read awaits DesignRepo again, but
        /// that returns the cached task.
        /// </summary>
        protected override Task<AggregateRepository> Repo => GetAggregateRepo();

        /// <summary>
        /// Because ??= stores only a non-null value, a missing contract or API leaves the field
        /// null and the lookup is retried on the next access.
        /// </summary>
        private Studio.Activities.Api.ObjectLibrary.ILibraryService DesignApi => _designApi ??= _designerContract?.Value?.TryInvoke(c => c.UnSafe().ObjectLibrary);

        // ##### Constructors #####

        // For unitty tests
        public DesignLibraryService(DesignRepository repo)
            : base(Task.FromResult<AggregateRepository>(repo))
        {
            // The base class and the factory share the one repository instance; no contract or
            // search service is set, so contract-based features report false or null.
            _getRepo = () => Task.FromResult<DesignRepository>(repo);
            _cacheService = NoCacheService.Instance;
        }

        // From interop
        public DesignLibraryService(Func<string, DesignerContract> contractRetriever)
            : this(contractRetriever, null)
        {
        }

        // From interop
        public DesignLibraryService(
            Func<string, DesignerContract> contractRetriever,
            ILibrarySearchService searchService)
        {
            // Any exception while setting up the lazy contract or the search service is traced and
            // swallowed, leaving the fields assigned before the failure.
            try
            {
                // Deferred, so contractRetriever is not called until a feature actually needs the
                // contract.
                _designerContract = new Lazy<DesignerContract>(() =>
                    contractRetriever(ObjectRepositorySettings.FeatureKey));
                _getRepo = () => DesignRepository.FromDesignerContract(contractRetriever);
                // A search service that already has a repository keeps it. Reading DesignRepo here
                // runs the factory at once and caches the task in _repo, which the runtime
                // constructor later checks.
                if (searchService != null && searchService.Repository == null)
                {
                    searchService.Repository = DesignRepo;
                }

                _searchService = searchService;
                _cacheService = NoCacheService.Instance;
            }
            catch (Exception e)
            {
                System.Diagnostics.Trace.TraceError(e.ToString());
            }
        }

        // For unittests
        public DesignLibraryService(DesignerContract contract)
            : this(contract, (ILibrarySearchService)null)
        {
        }

        // For unittests
        public DesignLibraryService(DesignerContract contract, DesignRepository repo)
            : this(contract, repo, null)
        {
        }

        // From runtime
        public DesignLibraryService(
            DesignerContract contract,
            DesignRepository repo,
            ILibrarySearchService searchService)
            : this(contract, searchService)
        {
            // This runs after the chained constructor and replaces its factory and any repository
            // it cached. DesignRepo calls the factory only on its first access.
            var chainedRepo = _repo;
            // Replaces the factory so that the next DesignRepo access yields the repository passed
            // to this constructor.
            _getRepo = () => Task.FromResult(repo);
            // Clears the cached task so DesignRepo runs the new factory instead of returning the
            // one created in the chained constructor.
            _repo = null;
            // Repoints the search service only if it still holds the task that the chained
            // constructor gave it; a repository the caller set on the search service beforehand is
            // left as it is.
            if (searchService != null && chainedRepo != null && ReferenceEquals(searchService.Repository, chainedRepo))
            {
                searchService.Repository = DesignRepo;
            }
        }

        // From runtime
        public DesignLibraryService(DesignerContract contract, ILibrarySearchService searchService)
            : this((f) => contract.With(f), searchService)
        {
        }

        /// <summary>
        /// Both checks must pass: the contract supports the given feature key (or the default one
        /// when the key is null or empty), and the ModernBehavior design setting is true. Any null
        /// in either chain counts as false. For example, a supported contract with ModernBehavior
        /// null gives false.
        /// </summary>
        public override bool IsSupported(string featureKey = null)
        {
            var isSupported = (featureKey.IsNullOrEmpty()
                ? _designerContract?.Value?.IsSupported()
                : _designerContract?.Value?.With(featureKey)?.IsSupported()) ?? false;

            isSupported = isSupported && (_designerContract?.Value?.With("StudioDesignSettingsV1")
                .TryInvoke(c => c.UnSafe().StudioDesignSettings?.ModernBehavior) ?? false);

            return isSupported;
        }

        /// <summary>
        /// Returns null for a null source or destination. Every write happens inside one
        /// transaction on the destination reference, and the source's Reference and ContentHash are
        /// updated only after Commit succeeds.
        /// </summary>
        public async Task<LibraryObject> ToLibraryObject(
            IObjectReference source,
            LibraryObject dest,
            CancellationToken ct)
        {
            if (source == null || dest == null)
            {
                return null;
            }

            using (var trans = await (await DesignRepo).BeginTransaction(dest.Reference, ct))
            {
                var transRepo = trans.Repo;
                var serInfo = source.GetSerializationInfo();
                string contentName = serInfo.GetContentName(source);
                // Clears the previous content under this name first, so images, attributes and
                // data from an earlier write do not remain next to the new ones.
                await transRepo.DeleteContent(dest.Reference, contentName, ct);
                string contentHash = await transRepo.GenerateHash(source, ct);
                // The hash is set on the source before Serialize, so the serialized form is
                // produced with the new hash in place.
                source.ContentHash = contentHash;
                var content = Serialize(source);
                // Images go first because UpdateImages returns rewritten XML; the attributes and
                // data stored next are computed from that rewritten content, not from the raw
                // serialization.
                content = await UpdateImages(transRepo, content, serInfo, contentName, dest, ct);
                await UpdateAttributes(transRepo, content, source, serInfo, contentName, dest, ct);
                await UpdateData(transRepo, content, contentName, dest, ct);
                await transRepo.SetContentHash(dest.Reference, contentName, contentHash, ct);

                if (GetExpressionsLanguage(source) is string expressionsLanguage)
                {
                    await transRepo.AddAttribute(dest.Reference, contentName, ExpressionLanguageAttribute, expressionsLanguage, ct);
                }

                // If any earlier step throws, the using block disposes the transaction without
                // Commit having been called.
                await trans.Commit();
                source.Reference = dest.Reference;
                source.ContentHash = contentHash;

                return dest;
            }
        }

        /// <summary>
        /// Unlike ToLibraryObject, this leaves the stored content and images unchanged. It rewrites
        /// only the attributes, the expression-language attribute and the hash, and it takes the
        /// hash from the source as it is instead of generating a new one. The caller supplies the
        /// content name.
        /// </summary>
        public async Task<LibraryObject> Recompute(
            IObjectReference source, LibraryObject dest, string contentName, CancellationToken ct)
        {
            if (source == null || dest == null)
            {
                return null;
            }

            using (var trans = await (await DesignRepo).BeginTransaction(dest.Reference, ct))
            {
                var transRepo = trans.Repo;
                var serInfo = source.GetSerializationInfo();

                var content = Serialize(source);
                await UpdateAttributes(transRepo, content, source, serInfo, contentName, dest, ct);
                await transRepo.SetContentHash(dest.Reference, contentName, source.ContentHash, ct);

                if (GetExpressionsLanguage(source) is string expressionsLanguage)
                {
                    await transRepo.AddAttribute(dest.Reference, contentName, ExpressionLanguageAttribute, expressionsLanguage, ct);
                }

                await trans.Commit();

                return dest;
            }
        }

        /// <summary>
        /// Read-only state for the whole library, taken from the settings.
        /// </summary>
        public bool IsReadOnly()
        {
            return ObjectRepositorySettings.IsReadOnly;
        }

        /// <summary>
        /// Blocks on the repository task through Result, so it waits synchronously until the
        /// repository is ready.
        /// </summary>
        public bool IsReadOnly(string reference)
        {
            // True when source is not writeable
            return IsReadOnly() || DesignRepo?.Result.IsWriteable(reference, true) == false;
        }

        /// <summary>
        /// Lists the direct children of parentRef through the aggregate repository; the listing
        /// methods below pass null to get the top level.
        /// </summary>
        public virtual async Task<IEnumerable<LibraryObject>> GetChildren(string parentRef, CancellationToken token)
        {
            return await (await Repo).Enumerate(parentRef, token);
        }

        /// <summary>
        /// Throws before touching the repository when T has no metadata provider. Returns null when
        /// the object is missing or its conversion to T yields null.
        /// </summary>
        public async Task<ObjectWithContent<T>> GetObjectAsync<T>(string reference, CancellationToken token)
            where T : IObjectReference
        {
            if (!MetadataProviderCache.TryGetProvider<T>(out var metaProvider))
            {
                throw new InvalidOperationException(
                    $"Type {typeof(T)} must be decorated with " +
                    $"'{typeof(ObjectRepositoryMetadataAttribute)}'" +
                    $" attribute in order to use this API");
            }

            var obj = await GetObject(reference, token);
            if (obj == null)
            {
                return null;
            }

            var converted = await FromLibraryObject<T>(obj, metaProvider.SerializationInfo, token);
            if (converted == null)
            {
                return null;
            }

            return new ObjectWithContent<T>(obj, converted);
        }

        /// <summary>
        /// Hides the inherited member with new and forwards straight to it, returning the raw
        /// library object without conversion.
        /// </summary>
        public new Task<LibraryObject> GetObjectAsync(string reference, CancellationToken token)
        {
            return base.GetObject(reference, token);
        }

        /// <summary>
        /// Walks exactly three levels (top-level entries, their children, and the grandchildren)
        /// and converts only grandchildren that pass metadataFilter; deeper objects are not
        /// visited. Conversion exceptions propagate. Cancellation is checked after each conversion
        /// and returns the screens collected so far.
        /// </summary>
        public async Task<IEnumerable<ObjectWithContent<T>>> GetScreensAsync<T>(Func<LibraryObject, bool> metadataFilter, Func<ObjectWithContent<T>, bool> objectFilter, CancellationToken token) where T : IObjectReference
        {
            if (!MetadataProviderCache.TryGetProvider<T>(out var metaProvider))
            {
                throw new InvalidOperationException(
                    $"Type {typeof(T)} must be decorated with " +
                    $"'{typeof(ObjectRepositoryMetadataAttribute)}'" +
                    $" attribute in order to use this API");
            }

            var repo = await Repo;
            var apps = await repo.Enumerate(null, token);
            var screens = new List<ObjectWithContent<T>>();

            foreach (var app in apps)
            {
                foreach (var child in await repo.Enumerate(app.Reference, token))
                {
                    foreach (var screen in (await repo.Enumerate(child.Reference, token)).Where(metadataFilter))
                    {
                        var converted = await FromLibraryObject<T>(screen, metaProvider.SerializationInfo, token);
                        if (token.IsCancellationRequested)
                        {
                            return screens;
                        }

                        if (converted != null)
                        {
                            var withContent = new ObjectWithContent<T>(screen, converted);
                            if (objectFilter(withContent))
                            {
                                screens.Add(withContent);
                            }
                        }
                    }
                }
            }

            return screens;
        }

        /// <summary>
        /// Only top-level entries are considered; cancellation is checked before each filter call
        /// and returns the partial list.
        /// </summary>
        public async Task<IEnumerable<LibraryObject>> GetAppsAsync(Func<LibraryObject, bool> objectFilter, CancellationToken token)
        {
            var library = await Repo;
            var rootScreens = await library.Enumerate(null, token);
            var screens = new List<LibraryObject>();

            foreach (var screen in rootScreens)
            {
                if (token.IsCancellationRequested)
                {
                    return screens;
                }

                if (objectFilter(screen))
                {
                    screens.Add(screen);
                }
            }

            return screens;
        }

        /// <summary>
        /// Walks the first three levels without filtering and collects only the descendants of each
        /// third-level object through GetObjectsAsyncInternal. The objects at those three levels
        /// are never candidates themselves.
        /// </summary>
        public async Task<IEnumerable<ObjectWithContent<T>>> GetObjectsAsync<T>(Func<LibraryObject, bool> metadataFilter, Func<ObjectWithContent<T>, bool> objectFilter, CancellationToken token)
            where T : IObjectReference
        {
            if (!MetadataProviderCache.TryGetProvider<T>(out var metaProvider))
            {
                throw new InvalidOperationException(
                    $"Type {typeof(T)} must be decorated with " +
                    $"'{typeof(ObjectRepositoryMetadataAttribute)}'" +
                    $" attribute in order to use this API");
            }

            var repo = await Repo;
            var root = await repo.Enumerate(null, token);
            var descendantsWithContent = new List<ObjectWithContent<T>>();

            foreach (var app in root)
            {
                foreach (var child in await repo.Enumerate(app.Reference, token))
                {
                    foreach (var obj in await repo.Enumerate(child.Reference, token))
                    {
                        descendantsWithContent.AddRange(
                            await GetObjectsAsyncInternal<T>(metadataFilter, objectFilter, metaProvider, obj.Reference, token));
                    }
                }
            }

            return descendantsWithContent;
        }

        /// <summary>
        /// Depth-first over the children of parentRef. metadataFilter only decides whether a child
        /// is converted and tested; the recursion still runs for children that fail it. A null
        /// repository listing gives an empty result.
        /// </summary>
        private async Task<IEnumerable<ObjectWithContent<T>>> GetObjectsAsyncInternal<T>(
            Func<LibraryObject, bool> metadataFilter,
            Func<ObjectWithContent<T>, bool> objectFilter,
            IObjectRepositoryMetadataProvider provider,
            string parentRef,
            CancellationToken token)
            where T : IObjectReference
        {
            var children = await (await Repo).Enumerate(parentRef, token);
            if (children == null)
            {
                return Enumerable.Empty<ObjectWithContent<T>>();
            }

            var lst = new List<ObjectWithContent<T>>();
            foreach (var obj in children)
            {
                if (metadataFilter(obj))
                {
                    T converted;
                    try
                    {
                        converted = await FromLibraryObject<T>(obj, provider.SerializationInfo, token);
                        if (converted == null)
                        {
                            // Both continue statements skip the recursion at the end of the loop
                            // as well, so the subtree under a child whose conversion returns null
                            // or throws is not searched.
                            continue;
                        }
                    }
                    catch (Exception ex)
                    {
                        // A conversion failure is traced and that child is skipped instead of
                        // ending the whole enumeration.
                        ex.Trace(TraceEventType.Error);
                        continue;
                    }

                    // Cancellation is checked after each conversion and after each recursive call,
                    // returning what has been collected so far.
                    if (token.IsCancellationRequested)
                    {
                        return lst;
                    }

                    var withContent = new ObjectWithContent<T>(obj, converted);
                    if (objectFilter(withContent))
                    {
                        lst.Add(withContent);
                    }
                }

                lst.AddRange(await GetObjectsAsyncInternal<T>(metadataFilter, objectFilter, provider, obj.Reference, token));
                if (token.IsCancellationRequested)
                {
                    return lst;
                }
            }

            return lst;
        }

        /// <summary>
        /// Returns null unless the object has an InArgument with a text expression; otherwise it
        /// reads the expression language from the project properties through the contract.
        /// </summary>
        private string GetExpressionsLanguage(object obj)
        {
            if (obj is null || !HasExpressionsInArgs(obj))
            {
                return null;
            }

            return _designerContract.Value.TryInvoke(c => GetExpressionsLanguage(c.UnSafe()?.ProjectPropertiesService));
        }

        private string GetExpressionsLanguage(IProjectPropertiesService properties)
        {
            return properties.GetExpressionLanguage().ToString();
        }

        /// <summary>
        /// Uses reflection over public instance properties whose declared type is InArgument or
        /// derives from it. It returns true at the first value whose expression is an
        /// ITextExpression; null values fail the pattern match and are skipped.
        /// </summary>
        private bool HasExpressionsInArgs(object obj)
        {
            foreach (var property in obj.GetType().GetProperties(System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.Instance)
                         .Where(a => typeof(System.Activities.InArgument).IsAssignableFrom(a.PropertyType)))
            {
                if (property.GetValue(obj) is System.Activities.InArgument inArg
                    && inArg.Expression is System.Activities.Expressions.ITextExpression)
                {
                    return true;
                }
            }

            return false;
        }

        private Task<string> UpdateData(
            ObjectRepository repo,
            StringBuilder data,
            string contentName,
            LibraryObject dest,
            CancellationToken ct)
        {
            // Stores the final XML string, after image rewriting, as the content of the
            // destination object.
            return repo.AddContent(dest.Reference, contentName, data.ToString(), ct);
        }

        private Task<StringBuilder> UpdateImages(
            ObjectRepository repo,
            StringBuilder data,
            SerializationInfo serInfo,
            string contentName,
            LibraryObject dest,
            CancellationToken ct)
        {
            // Stores one image under the destination and content name, then returns the
            // repository's local id for the stored image to the image reference's Save.
            async Task<string> StoreImage(byte[] imgData, ImageFlags flags)
            {
                string imgRef = await repo.AddImage(dest.Reference, contentName, imgData, flags, ct);
                return await repo.GetLocalId(imgRef, ct);
            }

            // Binds the repository-specific storing to the shared static rewriting routine, which
            // ExtractImages also uses with a collecting callback.
            return UpdateImages(data, serInfo, StoreImage, ct);
        }

        private static async Task<StringBuilder> UpdateImages(
            StringBuilder data,
            SerializationInfo serInfo,
            Func<byte[], ImageFlags, Task<string>> onSave,
            CancellationToken ct)
        {
            // Parses the serialized XML. ToList is needed because NormalizeImages is a lazy
            // iterator that changes the document by removing IdRef attributes and adding image
            // elements, and all of those changes must be done before any image is saved or any
            // attribute is removed.
            var xml = XDocument.Parse(data.ToString());
            var images = NormalizeImages(xml.Root, null, serInfo.Images, ct).ToList();
            // Images are saved in Ordinal order, not document order, and cancellation is checked
            // before each save.
            foreach (var image in images.OrderBy(a => a.Ordinal))
            {
                ct.ThrowIfCancellationRequested();
                await image.Save(onSave);
            }

            // Removes the original attribute of every image that has one from the document, so
            // that only the added image elements remain.
            var attrs = images.Select(a => a.OriginalAttribute).Where(a => a != null);
            attrs?.Remove();
            // Writes the changed document into a new builder without formatting; the StringBuilder
            // passed in is left unchanged.
            data = new StringBuilder();
            using (var writer = new StringWriter(data))
            {
                xml.Save(writer, SaveOptions.DisableFormatting);
                writer.Flush();
            }

            return data;
        }

        /// <summary>
        /// Builds a slash path for each attribute while walking the tree. Tracing the
        /// concatenation: the root gets "/", its attribute Src becomes "//Src", a child element Img
        /// becomes "//Img", and Img's attribute Src becomes "//Img/Src".
        /// </summary>
        private static IEnumerable<ImageRef> NormalizeImages(
            XElement elm,
            string parentPath,
            ImageProcessing images,
            CancellationToken ct)
        {
            string currentPath = string.IsNullOrEmpty(parentPath)
                ? "/"
                : parentPath + "/" + elm.Name.LocalName;
            // Iterates over a copy of the attribute list because attributes are removed and
            // elements are added during the loop.
            foreach (var attr in elm.Attributes().ToList())
            {
                ct.ThrowIfCancellationRequested();
                // View-state IdRef attributes are dropped and never offered to image processing.
                if (attr.Name == IdRefAttrName)
                {
                    attr.Remove();
                    continue;
                }

                var imageRef = NormalizeImage(attr, elm, currentPath, images);
                if (imageRef != null)
                {
                    yield return imageRef;
                }
            }

            // An element's own attributes are yielded before those of its children, so the results
            // follow document order element by element.
            foreach (var image in elm.Elements().SelectMany(
                         a => NormalizeImages(a, currentPath, images, ct)))
            {
                yield return image;
            }
        }

        /// <summary>
        /// Returns null when no image processing is configured or the attribute is not an image. If
        /// the processor produced an image element, it is appended to the attribute's owner
        /// element.
        /// </summary>
        private static ImageRef NormalizeImage(
            XAttribute attr,
            XElement elm,
            string parentPath,
            ImageProcessing images)
        {
            string path = parentPath + "/" + attr.Name.LocalName;
            var data = images?.Process(path, attr);
            if (data?.ImageElement != null)
            {
                elm.Add(data.ImageElement);
            }

            return data;
        }

        /// <summary>
        /// Runs extraction for all sources concurrently and flattens the results; Task.WhenAll
        /// keeps them in source order.
        /// </summary>
        protected async Task<IEnumerable<byte[]>> ExtractImages(
            IEnumerable<IObjectReference> sources,
            CancellationToken ct)
        {
            return (await Task.WhenAll(
                    sources.Select(a => ExtractImages(a, ct)))).SelectMany(a => a);
        }

        /// <summary>
        /// Runs the same XML rewriting as a write but only collects the raw image bytes. The
        /// callback returns an empty string as the stored id and the rewritten XML is discarded, so
        /// nothing is persisted.
        /// </summary>
        public static async Task<IEnumerable<byte[]>> ExtractImages(
            IObjectReference source,
            CancellationToken ct)
        {
            ct.ThrowIfCancellationRequested();
            var serInfo = source.GetSerializationInfo();
            var data = Serialize(source);
            var result = new List<byte[]>();
            await UpdateImages(data, serInfo, (data, flags) =>
            {
                result.Add(data);
                return Task.FromResult(string.Empty);
            }, ct);
            return result;
        }

        /// <summary>
        /// The serializer's attribute processing derives name and value pairs from the content;
        /// there are none when it defines no attribute processing. Each pair is added to the
        /// destination, checking cancellation before each one.
        /// </summary>
        private async Task UpdateAttributes(
            ObjectRepository repo,
            StringBuilder data,
            IObjectReference source,
            SerializationInfo serInfo,
            string contentName,
            LibraryObject dest,
            CancellationToken ct)
        {
            var attrs = serInfo.Attributes?.Process(data, source) ??
                        Enumerable.Empty<Attributes.ObjectAttributeValue>();
            foreach (var attr in attrs)
            {
                ct.ThrowIfCancellationRequested();
                await repo.AddAttribute(dest.Reference, contentName, attr.Name,
                    attr.Value, ct);
            }
        }

        /// <summary>
        /// Element without a taxonomy type; delegates to the overload below.
        /// </summary>
        public Task<LibraryObject> CreateElement(
            string name,
            string screenRef,
            IEnumerable<IObjectReference> sources,
            CancellationToken ct)
        {
            return CreateElement(name, null, screenRef, sources, ct);
        }

        public Task<LibraryObject> CreateElement(
            string name,
            string taxonomyType,
            string screenRef,
            IEnumerable<IObjectReference> sources,
            CancellationToken ct)
        {
            return CreateObject("Element", taxonomyType, name, screenRef, sources, ct);
        }

        /// <summary>
        /// Screens are created with no parent and no taxonomy type.
        /// </summary>
        public Task<LibraryObject> CreateScreen(
            string name,
            IEnumerable<IObjectReference> sources,
            CancellationToken ct)
        {
            return CreateObject("Screen", null, name, null, sources, ct);
        }

        /// <summary>
        /// Creates the object directly, without the create dialog. The add runs inside a Studio
        /// edit scope on the parent; then each source is written through ToLibraryObject and Studio
        /// is notified. The source id is null when the repository is not a DesignRepository.
        /// </summary>
        public async Task<LibraryObject> CreateRawObject(
            string type,
            string taxonomy,
            string name,
            string parentRef,
            IEnumerable<IObjectReference> sources,
            CancellationToken ct)
        {
            var repo = await Repo;
            var sourceId = (repo as DesignRepository)?.WritableSourceId;
            // CreatedBy records the full assembly name that contains LibraryService.
            var obj = new LibraryObject(type) { Name = name, CreatedBy = new List<string> { typeof(LibraryService).Assembly.FullName }, ParentRef = parentRef, TaxonomyType = taxonomy };
            LibraryObject result;
            using (await DesignApi.Objects.BeginEditAsync(sourceId, new[] { obj.ParentRef }))
            {
                result = await repo.Add(obj, ct, parentRef);
            }

            foreach (var source in sources)
            {
                await ToLibraryObject(source, result, ct);
            }

            DesignApi?.Objects?.NotifyObjectChanged((repo as DesignRepository)?.WritableSourceId, result.Reference);
            return result;
        }

        /// <summary>
        /// Deletes first, then tells Studio the reference changed, using the writable source id
        /// when the repository is a DesignRepository.
        /// </summary>
        public async Task DeleteObject(string reference, CancellationToken ct)
        {
            var repo = await Repo;
            await repo.Delete(reference, ct);
            DesignApi?.Objects?.NotifyObjectChanged((repo as DesignRepository)?.WritableSourceId, reference);
        }

        /// <summary>
        /// Returns false for a null reference, a read-only library or non-writable source, or a
        /// missing object. Otherwise it rewrites every source into the existing object and returns
        /// true.
        /// </summary>
        public async Task<bool> UpdateObject(
            string reference,
            IEnumerable<IObjectReference> sources,
            CancellationToken ct)
        {
            if (reference == null || IsReadOnly(reference))
            {
                return false;
            }

            var obj = await (await Repo).Get(reference, ct);
            if (obj == null)
            {
                return false;
            }

            foreach (var source in sources)
            {
                await ToLibraryObject(source, obj, ct);
            }

            // We need this dynamic call to avoid target CfManagerAPI issue in runtime v2
            if (ObjectRepositorySettings.IsV2)
            {
                NotifyObjectContentChanged(reference);
            }

            return true;
        }

        /// <summary>
        /// NoInlining keeps the call to the Studio API in its own method, so the runtime resolves
        /// that member only when the IsV2 branch actually calls this method.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void NotifyObjectContentChanged(string reference)
        {
            DesignApi?.Objects?.NotifyObjectContentChanged(reference);
        }

        public async Task AddContent(LibraryObject toObject, string contentName, string content, CancellationToken token)
        {
            // Stores the content string as it is, with none of the image or attribute processing
            // that ToLibraryObject applies.
            await (await Repo).AddContent(toObject.Reference, contentName, content, token);
        }

        /// <summary>
        /// Explicit interface implementation that forwards to the base class.
        /// </summary>
        Task IDesignLibraryService.DeleteContent(string reference, string contentName, CancellationToken ct) =>
            base.DeleteContent(reference, contentName, ct);

        /// <summary>
        /// Extracts images and distinct content names first so the create dialog can show them. A
        /// null dialog result means cancellation and returns null with nothing written. An empty
        /// ObjectRef in the result creates a new object; otherwise that existing object is updated.
        /// Then every source is written, Studio is notified, and the result is focused.
        /// </summary>
        private async Task<LibraryObject> CreateObject(
            string type,
            string taxonomyType,
            string name,
            string parentRef,
            IEnumerable<IObjectReference> sources,
            CancellationToken ct)
        {
            var images = (await ExtractImages(sources, ct)).ToList();
            var content = sources?.Select(a => a.GetSerializationInfo().GetContentName(a))
                          .Distinct()
                          .ToList() ?? Enumerable.Empty<string>().ToList();
            var criteria = await DesignApi.Objects.ShowCreateWindow(
                crit =>
                {
                    crit.Name = name;
                    crit.Type = type;
                    crit.ParentRef = parentRef;
                    crit.Images = images;
                    crit.Content = content;
                    crit.TaxonomyType = taxonomyType;
                });
            if (criteria == null)
            {
                return null;
            }

            var repo = await Repo;
            var sourceId = (repo as DesignRepository)?.WritableSourceId;
            LibraryObject result;
            if (criteria.ObjectRef == null)
            {
                // Reference is taken from criteria here, and it is always null on this branch, so
                // the repository assigns the reference in Add.
                var obj = new LibraryObject(criteria.Type) { Reference = criteria.ObjectRef, Name = criteria.Name, CreatedBy = new List<string> { typeof(LibraryService).Assembly.FullName }, Description = criteria.Description, ParentRef = criteria.ParentRef, TaxonomyType = criteria.TaxonomyType };
                using (await DesignApi.Objects.BeginEditAsync(sourceId, new[] { obj.ParentRef }))
                {
                    result = await repo.Add(obj, ct, criteria.ParentRef);
                }
            }
            else
            {
                var obj = await repo.Get(criteria.ObjectRef, ct);
                // The name and taxonomy type are overwritten from the dialog even when they are
                // null, while the description is kept when the dialog returns none.
                obj.Name = criteria.Name;
                obj.Description = criteria.Description ?? obj.Description;
                obj.TaxonomyType = criteria.TaxonomyType;

                // The edit scope covers both the parent and the object, because an existing object
                // is changed.
                using (await DesignApi.Objects.BeginEditAsync(sourceId, new[] { obj.ParentRef, obj.Reference }))
                {
                    result = await repo.Update(obj, ct);
                }
            }

            foreach (var source in sources)
            {
                await ToLibraryObject(source, result, ct);
            }

            DesignApi?.Objects?.NotifyObjectChanged((repo as DesignRepository)?.WritableSourceId, result.Reference);
            DesignApi?.Objects?.Focus(sourceId, result.Reference);
            return result;
        }

        // ##### Search #####

        /// <summary>
        /// Search for an object in the library that search same.
        /// </summary>
        /// <param name="indicatedNode"></param>
        /// <param name="source">The source.</param>
        /// <param name="isValidCandidate">The isValidCandidate function.</param>
        /// <param name="type">The type of the object.</param>
        /// <param name="ct">The cancellation token.</param>
        /// <returns>The reference string or null.</returns>
        public async Task<string> Search(
            object indicatedNode,
            IObjectReference source,
            SearchCandidateCriteria isValidCandidate,
            string type,
            CancellationToken ct)
        {
            // Searchable attributes are tried one by one against every content name compatible
            // with the serializer. The first repository hit that passes both the equality check
            // and the candidate validator is returned; a null validator accepts every hit. If
            // nothing matches, the search service is asked using the indicated node, and the
            // result is null when there is no search service.
            var serInfo = source.GetSerializationInfo();
            ct.ThrowIfCancellationRequested();
            var repo = await DesignRepo;

            var attrs = (serInfo.Attributes?.Process(Serialize(source), source) ??
                         Enumerable.Empty<Attributes.ObjectAttributeValue>()).Where(
                a => a.IsSearchable);

            foreach (var attribute in attrs)
            {
                foreach (string content in serInfo.GetCompatibleContentNames())
                {
                    foreach (string entry in await repo.Search(
                                 content,
                                 attribute.Name,
                                 attribute.Value,
                                 type,
                                 ct))
                    {
                        if (await AreSearchEqual(source, entry, ct))
                        {
                            if (await (isValidCandidate?.Invoke(repo, entry, content,
                                    attribute.Value, ct) ?? Task.FromResult(true)))
                            {
                                return entry;
                            }
                        }
                    }
                }
            }

            return await (_searchService?.Search(
                              indicatedNode,
                              type,
                              serInfo,
                              ct) ?? Task.FromResult<string>(null));
        }

        /// <summary>
        /// Sources that do not implement IObjectReferenceEquatable accept any hit. A candidate
        /// missing from the repository is rejected; otherwise it is converted with the source's
        /// serializer and compared with the source's own equality.
        /// </summary>
        private async Task<bool> AreSearchEqual(
               IObjectReference source,
               string candidateRef,
               CancellationToken ct)
        {
            if (source is not IObjectReferenceEquatable sourceEq)
            {
                return true;
            }

            var library = await DesignRepo;
            var destObj = await library.Get(candidateRef, ct);
            if (destObj == null)
            {
                return false;
            }

            var candidate = await FromLibraryObject(destObj, source.GetSerializationInfo(), ct);
            return sourceEq.Equals(candidate);
        }

        public void FocusObject(string reference, string sourceId = null)
        {
            // sourceId cannot be empty, choose null instead.
            DesignApi.Objects.Focus(sourceId, reference);
        }

        /// <summary>
        /// Forwards to the Studio reuse dialog; a null result comes from the dialog itself.
        /// </summary>
        public Task<bool?> ShowReuseObjectDialog(string reference, bool addingToLibrary) =>
            DesignApi.Objects.ShowReuseObjectDialog(reference, addingToLibrary);

        public Task<bool?> ShowEditLinkedObjectDialog(string reference, bool isReindicating) =>
            DesignApi.Objects.ShowEditLinkedObjectDialog(reference, isReindicating);

        /// <summary>
        /// Computed once and cached for the life of the service, so later changes to the settings
        /// are not seen. It needs IsSupported, which already checks ModernBehavior, plus the object
        /// library's DesignTimeEnforced flag; a null value at any step gives false.
        /// </summary>
        public bool IsEnforced()
        {
            if (!_isEnforced.HasValue)
            {
                var enforced = IsSupported();
                var c = _designerContract.Value;
                enforced = enforced && c.With("StudioDesignSettingsV1")
                         .TryInvoke(c => c.UnSafe().StudioDesignSettings?.ModernBehavior)
                         .GetValueOrDefault();
                enforced = enforced && c.With(ObjectRepositorySettings.FeatureKey)
                         .TryInvoke(c => c.UnSafe().ObjectLibrary?.DesignTimeEnforced)
                         .GetValueOrDefault();
                _isEnforced = enforced;
            }

            return _isEnforced.Value;
        }

        /// <summary>
        /// Returns true whenever enforcement is on, whatever the setting says. Otherwise it reads
        /// the project setting by key into isEnabled through the lambda, which stays false when the
        /// key or the settings are missing.
        /// </summary>
        public bool IsAutoAddEnabled(string projectSettingKey)
        {
            if (IsEnforced())
            {
                return true;
            }

            var c = _designerContract.Value;
            var isEnabled = false;
            c.With("SettingsV1")
                .TryInvoke(c => c.UnSafe().Settings?.TryGetValue(projectSettingKey, out isEnabled));
            return isEnabled;
        }

        /// <summary>
        /// Cached on first call from whether the contract supports the duplicate-edit feature key.
        /// </summary>
        public bool CanEditElement()
        {
            if (!_canEditElement.HasValue)
            {
                var c = _designerContract.Value;
                _canEditElement = c.With("ObjectRecorderDuplicateEdit").IsSupported();
            }

            return _canEditElement.Value;
        }

        /// <summary>
        /// Returns null for a null source. Otherwise it reads the named attribute from the source's
        /// data content in the design repository.
        /// </summary>
        public async Task<string> GetAttribute(
            IObjectReference source,
            string attribute,
            CancellationToken token)
        {
            if (source == null)
            {
                return null;
            }

            var serInfo = source.GetSerializationInfo();
            return await serInfo.GetAttribute(await DesignRepo, source.Reference,
                serInfo.DataContentName, attribute, token);
        }

        /// <summary>
        /// Awaits the shared design repository task and returns it as the aggregate repository type
        /// that the base class expects.
        /// </summary>
        private async Task<AggregateRepository> GetAggregateRepo()
        {
            return await DesignRepo;
        }
    }
}
