/*
 * Serves as the base view model for a designer activity whose target objects can be linked to an
 * object library. Assigning ModelItem subscribes to the item's property changes, creates the
 * library service if none is set, and recomputes whether the object is linked. Adding, reusing,
 * loading and unlinking all read the activity's objects through GetObjectLibraryData and write
 * them back through SetObjectLibraryData, both supplied by subclasses. The shared flags
 * _objectExists and _toolTipChanged are set by each flow before RefreshObjectState or
 * SetObjectLibraryData, so the linked state and the tooltip are rebuilt from them. Tooltip updates
 * are started without being awaited.
 */
using System;
using System.Activities.Presentation.Model;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading;
using System.Threading.Tasks;
using UiPath.Platform.ObjectLibrary;
using UiPath.Shared.Contracts;
using UiPath.Shared.ObjectLibrary.Services;
using UiPath.Shared.ObjectLibrary.ViewModels;
using UiPath.Shared.ObjectLibrary.ViewModels.DragDrop;

namespace UiPath.Shared.ObjectLibrary
{
    internal abstract partial class LibraryObjectContainerViewModel : INotifyPropertyChanged, IDisposable
    {
        #region Library

        /// <summary>
        /// Either set from outside or created on the first ModelItem assignment; IsSupported and
        /// IsEnforced report false while it is null.
        /// </summary>
        internal virtual IDesignLibraryService ObjectLibrary { get; set; }
        /// <summary>
        /// Has no setter and is never assigned in this class, so a subclass must override it to
        /// supply the tooltip texts.
        /// </summary>
        internal virtual IObjectBrowserResources ObjectBrowserResources { get; }

        protected abstract IUiNodeProvider GetUiNodeProvider();
        /// <summary>
        /// Has a private setter and starts true; when false, TryReuseObjectFromLibrary returns
        /// false without searching.
        /// </summary>
        public virtual bool SupportsSearch { get; private set; } = true;

        /// <summary>
        /// Cleared before each load and set again only when an object is found or created;
        /// RefreshObjectState treats the activity as linked only while this is true.
        /// </summary>
        private bool _objectExists = true;
        /// <summary>
        /// Forces UpdateLinkedTooltip to rebuild cached tooltip items; UpdateTooltip clears it
        /// after each run.
        /// </summary>
        private bool _toolTipChanged = true;

        /// <summary>
        /// Leaves SupportedObjectData and ObjectViewModel null.
        /// </summary>
        internal LibraryObjectContainerViewModel()
        { }

        /// <summary>
        /// Copies the targets into an array; null targets stay null.
        /// </summary>
        protected LibraryObjectContainerViewModel(string supportedObjectType, IEnumerable<string> supportedObjectTargets)
            : this(new SupportedObjectData { SupportedObjectType = supportedObjectType, SupportedObjectTargets = supportedObjectTargets?.ToArray() })
        {
        }

        /// <summary>
        /// The data tells which library objects can be dropped here; equal data shares one drop
        /// overlay.
        /// </summary>
        protected LibraryObjectContainerViewModel(SupportedObjectData supportedObjectData)
        {
            SupportedObjectData = supportedObjectData;
            ObjectViewModel = new ObjectViewModel(supportedObjectData, this);
        }

        internal SupportedObjectData SupportedObjectData { get; }

        #endregion Library

        #region Model

        internal ObjectViewModel ObjectViewModel { get; set; }

        /// <summary>
        /// Passed to SetObjectLibraryData after a reuse or a load; LoadFromLibrary sets it and
        /// RefreshLibraryContent clears it.
        /// </summary>
        internal bool IsDrop { get; set; }

        internal ModelItem ModelItem
        {
            get
            {
                return _modelItem;
            }

            set
            {
                // Reassigning the same item returns early, so its handler is not attached a second
                // time.
                if (_modelItem == value)
                {
                    return;
                }
                // Detaches from the old item first, so its changes no longer refresh this view
                // model.
                DisconnectModelItem();

                _modelItem = value;

                ConnectModelItem();
            }
        }


        /// <summary>
        /// The service must exist before RefreshObjectState, because the ObjectIsLinked setter does
        /// nothing while IsSupported is false, and IsSupported needs ObjectLibrary.
        /// </summary>
        private void ConnectModelItem()
        {
            InitializeLibraryService();
            SubscribeToModelItemChanges();
            UpdateMenuItems();
            RefreshObjectState();
        }

        protected virtual void InitializeLibraryService()
        {
            if (ObjectLibrary == null)
            {
                // The service receives CreateDesignerContract as its contract factory and a search
                // service built on the subclass's node provider.
                ObjectLibrary = new DesignLibraryService(CreateDesignerContract, new LibrarySearchService(GetUiNodeProvider()));
            }
        }

        private void SubscribeToModelItemChanges()
        {
            if (ModelItem != null)
            {
                ModelItem.PropertyChanged += OnModelItemChanged;
            }
        }

        private void UnsubscribeFromModelItemChanges()
        {
            if (ModelItem != null)
            {
                ModelItem.PropertyChanged -= OnModelItemChanged;
            }
        }

        private void DisconnectModelItem()
        {
            UnsubscribeFromModelItemChanges();
        }

        protected IEnumerable<IObjectReference> GetObjectReferences()
        {
            // Null entries from the subclass are dropped, so callers only see real references.
            return GetObjectLibraryData().WhereNotNull();
        }


        public abstract IEnumerable<IObjectReference> GetObjectLibraryData();
        /// <summary>
        /// Puts the objects read from the library into the activity; isDrop tells that they were
        /// dropped on it.
        /// </summary>
        public abstract Task SetObjectLibraryData(IEnumerable<IObjectReference> objects, bool isDrop);

        #endregion Model

        #region Editors

        public virtual bool HasContent()
        {
            return false;
        }

        /// <summary>
        /// Focuses only the first reference, and only when the library supports it; the work is
        /// synchronous, so the returned task is already completed.
        /// </summary>
        internal Task FocusReference()
        {
            if (!IsSupported())
            {
                return Task.CompletedTask;
            }
            var objRef = GetReferences().FirstOrDefault();
            if (!objRef.IsNullOrEmpty())
            {
                ObjectLibrary.FocusObject(objRef, null);
            }
            return Task.CompletedTask;
        }

        public virtual bool TargetIsScreen { get; set; }

        public virtual string GetSuggestedName()
        {
            // Null when there is no model item or its value is not an Activity.
            return (ModelItem?.GetCurrentValue() as System.Activities.Activity)?.DisplayName;
        }

        public abstract string IconPackage { get; }
        #endregion Editors

        #region State

        private bool _objectIsLinked;
        private ModelItem _modelItem;

        protected virtual void UpdateMenuItems() { }

        protected virtual void OnModelItemChanged(object sender, PropertyChangedEventArgs e)
        {
            RefreshObjectState();
        }

        public bool ObjectIsLinked
        {
            get
            {
                return _objectIsLinked;
            }

            // While unsupported, the value is ignored. Otherwise both icons and the change
            // notification are updated on every set, but OnObjectIsLinkedChanged runs only when
            // the value actually changes.
            set
            {
                if (!IsSupported())
                {
                    return;
                }
                var changed = _objectIsLinked != value;
                _objectIsLinked = value;
                ObjectViewModel.ShowObjectLinkedIcon = value;
                ObjectViewModel.ShowObjectLinkedDisabledIcon = !value;
                NotifyPropertyChanged(nameof(ObjectIsLinked));
                if (changed)
                {
                    OnObjectIsLinkedChanged(value);
                }
            }
        }

        /// <summary>
        /// Recomputes the linked state and starts a tooltip update. For example, if _toolTipChanged
        /// is false and the object was linked but now is not, the flag becomes true so the tooltip
        /// is rebuilt.
        /// </summary>
        public virtual void RefreshObjectState()
        {
            var prevObjectIsLinked = ObjectIsLinked;

            // Linked means the object is known to exist and at least one reference string is
            // present.
            ObjectIsLinked = _objectExists && GetReferences().Any();
            if (!_toolTipChanged)
            {
                _toolTipChanged = prevObjectIsLinked != ObjectIsLinked;
            }

            UpdateTooltip().DoNotAwait();
        }


        internal IEnumerable<string> GetReferences()
        {
            // Takes the Reference of each object and drops any that are null.
            return GetObjectReferences()?.Select(r => r?.Reference).WhereNotNull();
        }

        /// <summary>
        /// Clears _toolTipChanged after either branch, including when UpdateLinkedTooltip returns
        /// early.
        /// </summary>
        private async Task UpdateTooltip()
        {
            if (ObjectIsLinked)
            {
                await UpdateLinkedTooltip();
            }
            else
            {
                UpdateNotLinkedTooltip();
            }
            _toolTipChanged = false;
        }

        private async Task UpdateLinkedTooltip()
        {
            try
            {
                if (ObjectLibrary == null)
                {
                    return;
                }

                // Reuses the existing linked tooltip items unless a change was flagged.
                if (!_toolTipChanged && ObjectViewModel.ToolTipLinked.Count > 0)
                {
                    return;
                }

                var objReference = GetObjectReferences().FirstOrDefault();
                var obj = await ObjectLibrary.GetObject(objReference.Reference, CancellationToken.None);
                if (obj == null)
                {
                    return;
                }

                string contentDisplayName = ObjectBrowserResources.GetContentDisplayName(objReference.GetSerializationInfo().GetContentName(objReference));

                // Walks up the parent references: element to screen, screen to version, and
                // version to application. For example, an element under screen S, version V and
                // application A yields "A V" as the application line.
                var objScreen = obj.Type == "Screen" ? obj : await ObjectLibrary.GetObject(obj.ParentRef, CancellationToken.None);
                var objVersion = await ObjectLibrary.GetObject(objScreen.ParentRef, CancellationToken.None);
                var objApplication = await ObjectLibrary.GetObject(objVersion.ParentRef, CancellationToken.None);

                // Items are cleared only after every lookup has succeeded. Any exception in the
                // chain is traced as a warning and leaves the previous items in place.
                ObjectViewModel.ToolTipLinked.Clear();
                ObjectViewModel.ToolTipLinked.Add(new ToolTipItem(ObjectBrowserResources.UIElementText, obj.Name));
                ObjectViewModel.ToolTipLinked.Add(new ToolTipItem(ObjectBrowserResources.UIDescriptorText, contentDisplayName));
                // The screen line is omitted when the object is itself the screen.
                if (obj.Type != "Screen")
                {
                    ObjectViewModel.ToolTipLinked.Add(new ToolTipItem(ObjectBrowserResources.ScreenText, objScreen.Name));
                }
                ObjectViewModel.ToolTipLinked.Add(new ToolTipItem(ObjectBrowserResources.ApplicationText, objApplication.Name + " " + objVersion.Name));
            }
            catch (System.Exception ex)
            {
                Trace.TraceWarning(ex.ToString());
            }
        }

        private void UpdateNotLinkedTooltip()
        {
            var objReference = GetObjectReferences().FirstOrDefault();
            string contentDisplayName = ObjectBrowserResources.GetContentDisplayName(objReference.GetSerializationInfo().GetContentName(objReference));
            // With content, the text offers linking; otherwise it inserts the descriptor's display
            // name into the not-linked text.
            ObjectViewModel.ToolTipNotLinked = HasContent() ? ObjectBrowserResources.CanBeLinkedTooltipText : string.Format(ObjectBrowserResources.NotLinkedTooltipText, contentDisplayName);
        }

        #endregion State

        public event PropertyChangedEventHandler PropertyChanged;


        /// <summary>
        /// CallerMemberName supplies the calling property's name when none is given.
        /// </summary>
        private void NotifyPropertyChanged([CallerMemberName] string propertyName = "")
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }


        public void AddToLibrary()
        {
            // Starts the add, with reuse search enabled, without awaiting it.
            AddToLibraryAsync().DoNotAwait();
        }

        /// <summary>
        /// Adds the activity's objects to the library, or, when searching, reuses an object already
        /// there; true when an object was added.
        /// </summary>
        public virtual Task<bool> AddToLibraryAsync(bool searchAndReuseExisting = true)
        {
            return AddToLibraryInternalAsync(searchAndReuseExisting);
        }

        /// <summary>
        /// The adding itself, which the view models that first indicate a target call once they
        /// have content.
        /// </summary>
        protected async Task<bool> AddToLibraryInternalAsync(bool searchAndReuseExisting)
        {
            // Both a supporting library and subclass-reported content are required before anything
            // is written.
            if (!IsSupported() || !HasContent())
            {
                return false;
            }

            var ct = CancellationToken.None;

            var objects = GetObjectReferences().ToList();

            if (!objects.Any())
            {
                return false;
            }

            if (searchAndReuseExisting)
            {
                var search = await TryReuseObjectFromLibrary();

                // True means an existing object was reused and null means the question was
                // dismissed; either way nothing is created. False means no match was found or
                // reuse was declined, so a new object is created.
                if (search == true || search == null)
                {
                    return false;
                }
            }

            // Removes the characters that file names cannot contain; for example, "Type Into:
            // Name" becomes "Type Into Name" on Windows.
            var objName = new string(GetSuggestedName().Where(c => !Path.GetInvalidFileNameChars().Contains(c)).ToArray());
            // Lets subclasses adjust the same list that is then sent to the library and written
            // back.
            PrepareObjectLibraryDataForSave(objects);
            var libraryObject = await CreateLibraryObject(objName, GetTaxonomyType(), objects, ct);
            // Set whether or not creation succeeded, so the next refresh rebuilds the tooltip.
            _toolTipChanged = true;

            if (libraryObject == null)
            {
                // A null result marks the object as missing and leaves the activity's data
                // untouched.
                _objectExists = false;
                return false;
            }

            _objectExists = true;
            // Written back with isDrop false, because an add is not a drop.
            await SetObjectLibraryData(objects, false);
            return true;
        }

        protected virtual async Task<LibraryObject> CreateLibraryObject(string objectName, string taxonomyType, List<IObjectReference> objects, CancellationToken ct)
        {
            // A screen is created without a taxonomy or parent; an element gets both.
            return TargetIsScreen
                ? await ObjectLibrary.CreateScreen(objectName, objects, ct)
                : await ObjectLibrary.CreateElement(objectName, taxonomyType, GetParentReference(), objects, ct);
        }

        /// <summary>
        /// Returns nulls by default, which makes GetParentReference return null.
        /// </summary>
        protected virtual (ModelItem ContainerContainerItem, IEnumerable<(Type, string)> ParentIdentifiers) GetParentInfo()
        {
            return (null, null);
        }

        /// <summary>
        /// Walks up from the container item to the nearest ancestor whose exact type appears in the
        /// identifiers. When the matched name is not null, it moves to that property's value, then
        /// reads a reference from it. For example, with [(ScopeType, "Target")], it returns the
        /// Reference of the scope's Target.
        /// </summary>
        protected virtual string GetParentReference()
        {
            var parentInfo = GetParentInfo();
            var parent = parentInfo.ContainerContainerItem;
            var parentInfos = parentInfo.ParentIdentifiers;

            if (parent == null || parentInfos == null)
            {
                return null;
            }

            ModelItem current = parent;
            string propertyName = null;
            // Stops at the first matching ancestor; if none matches, current ends as null and the
            // method returns null.
            while (current != null && !GetParent(current?.GetCurrentValue().GetType(), out propertyName))
            {
                current = current.Parent;
            }

            if (current != null)
            {
                current = propertyName == null ? current : current.Properties[propertyName]?.Value;
            }

            // Takes Reference from a value that implements IObjectReference, or else from a string
            // property named "Reference".
            return (current?.GetCurrentValue() as IObjectReference)?.Reference
                ?? current?.Properties["Reference"]?.Value?.GetCurrentValue() as string;

            bool GetParent(Type type, out string parentPropertyName)
            {
                parentPropertyName = null;
                // When nothing matches, FirstOrDefault returns a default tuple, whose null Item1
                // marks the miss. Types are compared exactly, so derived types do not match.
                var match = parentInfos.FirstOrDefault(p => p.Item1 == type);
                if (match.Item1 != null)
                {
                    parentPropertyName = match.Item2;
                    return true;
                }
                return false;
            }
        }

        public void GetFromLibrary(string objRef)
        {
            // Starts loading the one reference without awaiting it.
            GetFromLibraryAsync(new[] { objRef }).DoNotAwait();
        }

        /// <summary>
        /// Returns false when no search was possible or nothing was found; otherwise returns the
        /// user's answer. A null indicatedNode tells the dialog that the object is being added to
        /// the library.
        /// </summary>
        internal async Task<bool?> TryReuseObjectFromLibrary(object indicatedNode = null)
        {
            if (!SupportsSearch || !IsSupported() || !HasContent())
            {
                return false;
            }

            var objects = GetObjectReferences().ToList();

            if (!(objects?.Count > 0))
            {
                return false;
            }

            var existingObject = await SearchReusableObject(indicatedNode, objects);

            if (existingObject == null)
            {
                return false;
            }

            var answer = await AskUserAboutReusingObject(existingObject, indicatedNode == null);

            if (answer == true)
            {
                for (int i = 0; i < objects.Count; i++)
                {
                    // Each object is rebuilt from the existing library object, keeping its own
                    // serialization info.
                    objects[i] = await ObjectLibrary.FromLibraryObject(existingObject, objects[i].GetSerializationInfo(), CancellationToken.None);
                }

                _objectExists = true;
                _toolTipChanged = true;
                await SetObjectLibraryData(objects, IsDrop);
            }

            return answer;
        }

        private async Task<LibraryObject> SearchReusableObject(object indicatedNode, List<IObjectReference> objects)
        {
            // The search is cancelled after 3 seconds unless a debugger is attached, so stepping
            // through the code does not cancel it. The same token covers both Search and
            // GetObject.
            using (var ctSource = new CancellationTokenSource(TimeSpan.FromSeconds(3)))
            {
                var ct = ctSource.Token;

                if (Debugger.IsAttached)
                {
                    ct = CancellationToken.None;
                }

                // Objects are searched in order, and the first hit wins.
                foreach (var objRef in objects)
                {
                    var objId = await ObjectLibrary.Search(indicatedNode, objRef, GetValidSearchCriteria(objRef), TargetIsScreen ? "Screen" : "Element", ct);
                    if (!objId.IsNullOrEmpty())
                    {
                        return await ObjectLibrary.GetObject(objId, ct);
                    }
                }
            }
            return null;
        }

        private Task<bool?> AskUserAboutReusingObject(LibraryObject existingObject, bool addingToLibrary)
        {
            return ObjectLibrary.ShowReuseObjectDialog(existingObject.Reference, addingToLibrary);
        }

        /// <summary>
        /// True means the change may proceed. It is true when not linked, or when the user agrees
        /// to unlink, after which the link is reset. A false answer focuses the object in the
        /// library, and a null answer only blocks the change.
        /// </summary>
        internal async Task<bool> CheckModifyingLinkedObject(bool isReindicating)
        {
            if (!ObjectIsLinked)
            {
                return true;
            }

            var objRef = GetReferences().FirstOrDefault();
            var answer = await ObjectLibrary.ShowEditLinkedObjectDialog(objRef, isReindicating);

            if (answer == true)
            {
                await ResetObjectLink();
            }
            else if (answer == false)
            {
                await FocusReference();
            }

            return answer == true;
        }

        /// <summary>
        /// Asks, before a linked object is changed, whether to unlink it; true when the change must
        /// stop (the user kept the link or closed the question).
        /// </summary>
        internal async Task<bool> HandleLinkedObjectAsync(bool isReindicating)
        {
            return !await CheckModifyingLinkedObject(isReindicating);
        }

        protected virtual SearchCandidateCriteria GetValidSearchCriteria(IObjectReference objRef)
        {
            // By default, every candidate the search finds is accepted.
            return (repo, reference, content, selector, ct) =>
            {
                return Task.FromResult(true);
            };
        }

        /// <summary>
        /// Clears IsDrop and the existence flag, so the activity shows as unlinked unless the
        /// reload finds an object. With no references, it only forces a tooltip rebuild.
        /// </summary>
        internal async Task RefreshLibraryContent()
        {
            IsDrop = false;
            _objectExists = false;

            var refs = GetReferences().ToList();

            if (refs.Any())
            {
                await GetFromLibraryAsync(refs);
            }
            else
            {
                _toolTipChanged = true;
            }

            RefreshObjectState();
        }

        public async Task ResetObjectLink()
        {
            _objectExists = false;
            _toolTipChanged = true;
            // Unlinks before rewriting the data, so OnObjectIsLinkedChanged sees the change first.
            ObjectIsLinked = false;

            // Only objects that still carry a reference or a content hash need resetting.
            var objects = GetObjectReferences().Where(o => !o.Reference.IsNullOrEmpty() || !o.ContentHash.IsNullOrEmpty()).ToList();

            if (objects.Count != 0)
            {
                Func<IObjectReference, IObjectReference> reset = ResetObjectReference;
                // In an enforced library, ResetTarget decides the result (null by default);
                // otherwise the reference and hash are cleared.
                if (IsEnforced())
                {
                    reset = ResetTarget;
                }

                var resetObjects = objects.Select(reset).ToList();
                await SetObjectLibraryData(resetObjects, false);
            }

            RefreshObjectState();
        }

        private IObjectReference ResetObjectReference(IObjectReference obj)
        {
            // Changes the given instance in place and returns it.
            obj.Reference = obj.ContentHash = null;
            return obj;
        }

        protected virtual IObjectReference ResetTarget(IObjectReference obj)
        {
            return null;
        }

        public void Dispose()
        {
            // Disposes the drop model and detaches from the current model item.
            ObjectViewModel.DropModel.Dispose();

            if (ModelItem != null)
            {
                ModelItem.PropertyChanged -= OnModelItemChanged;
            }
        }

        public bool IsEnforced()
        {
            return ObjectLibrary?.IsEnforced() ?? false;
        }

        public void FocusObjectLibrary()
        {
            ObjectLibrary.FocusObject(null, null);
        }

        public virtual bool IsSupported()
        {
            return ObjectLibrary?.IsSupported(null) ?? false;
        }

        #region Library objects

        /// <summary>The library cannot be written.</summary>
        internal bool IsReadOnly => ObjectLibrary?.IsReadOnly() == true;

        /// <summary>The key of the project setting that adds new targets to the library by themselves.</summary>
        public virtual string AutoAddProjectSettingKey => null;

        /// <summary>New targets go to the library by themselves, as the project setting of <see cref="AutoAddProjectSettingKey"/> says.</summary>
        public bool IsAutoAddEnabled() => ObjectLibrary?.IsAutoAddEnabled(AutoAddProjectSettingKey) ?? false;

        /// <summary>
        /// When true, GetFromLibraryAsync calls EnsureVariablesInContext for each loaded object.
        /// </summary>
        protected virtual bool CanAddVariablesToContext => false;

        /// <summary>The host contract of a feature, from the one the designers were registered with.</summary>
        protected DesignerContract CreateDesignerContract(string featureName)
        {
            // Null when no contract retriever is set.
            return PropertySettings.ContractRetriever?.Invoke(featureName);
        }

        /// <summary>Loads the object of the reference into the activity; isDrop tells that it was dropped on it.</summary>
        internal async Task LoadFromLibrary(string reference, bool isDrop)
        {
            // IsDrop is set before the load so SetObjectLibraryData receives it. Clearing
            // _objectExists makes an object that is not found show as unlinked.
            IsDrop = isDrop;
            _objectExists = false;
            await GetFromLibraryAsync(new[] { reference });
            RefreshObjectState();
        }

        public virtual Task UpdateObjectLibraryData(string reference = null)
        {
            // With no reference given, every current reference is reloaded.
            return GetFromLibraryAsync(reference == null ? GetReferences().ToList() : new List<string> { reference });
        }

        /// <summary>
        /// Reads the objects of the references from the library, as the activity's own objects are
        /// written (their serialization info), and puts those found into the activity.
        /// </summary>
        protected async Task GetFromLibraryAsync(IEnumerable<string> references)
        {
            if (ObjectLibrary == null)
            {
                return;
            }

            var current = GetObjectReferences().ToList();
            var loaded = new List<IObjectReference>();
            foreach (var reference in references.WhereNotNull())
            {
                var obj = await ObjectLibrary.GetObject(reference, CancellationToken.None);
                // Uses the serialization info of the current object with the same reference, or
                // else the first current object. For example, loading C while the current
                // references are A and B uses A's info.
                var serInfo = (current.FirstOrDefault(c => c.Reference == reference) ?? current.FirstOrDefault())?.GetSerializationInfo();
                // A reference is skipped when its object is missing, there is no serialization
                // info, or the conversion returns null.
                if (obj == null || serInfo == null || await ObjectLibrary.FromLibraryObject(obj, serInfo, CancellationToken.None) is not { } read)
                {
                    continue;
                }

                if (CanAddVariablesToContext)
                {
                    EnsureVariablesInContext(obj, read);
                }

                loaded.Add(read);
            }

            // When nothing loads, the flags are left as the caller set them.
            if (loaded.Count == 0)
            {
                return;
            }

            _objectExists = true;
            _toolTipChanged = true;
            await SetObjectLibraryData(loaded, IsDrop);
        }

        protected virtual void EnsureVariablesInContext(LibraryObject libraryObject, IObjectReference objectReference)
        {
        }

        protected virtual void OnObjectIsLinkedChanged(bool value)
        {
        }

        protected virtual string GetTaxonomyType()
        {
            return null;
        }

        /// <summary>Updates the objects before they are written to the library.</summary>
        public virtual void PrepareObjectLibraryDataForSave(IReadOnlyCollection<IObjectReference> toSave)
        {
        }

        /// <summary>Whether an object of the type, with those contents, can be dropped on the activity.</summary>
        public virtual bool IsObjectCompatible(string objectType, IEnumerable<string> objectContent)
        {
            // False when unsupported, when the type is null, or when there is no
            // SupportedObjectData.
            return IsSupported() && objectType != null && (SupportedObjectData?.IsObjectCompatible(objectType, objectContent) ?? false);
        }

        #endregion Library objects
    }
}
