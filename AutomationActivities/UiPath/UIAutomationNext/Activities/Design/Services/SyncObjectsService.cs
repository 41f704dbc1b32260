/*
 * Links designer activities' UI targets and screens to object repository library objects. It
 * checks whether existing references resolve, reuses a matching library object, or creates a new
 * screen or element object under a parent. Initialize must run first: it stores the library
 * service and reads the design API feature flags that gate control visibility (V1) and the wizard
 * (V2). Sync tries its steps in a fixed order and stops at the first that succeeds. Most other
 * members are thin wrappers that act only when given a ModelItem, and they wrap edits in an
 * editing scope.
 */
using System;
using System.Activities;
using System.Activities.Presentation.Model;
using System.Collections.Generic;
using System.ComponentModel.Design;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using UiPath.Activities.Contracts;
using UiPath.Shared.ObjectLibrary;
using UiPath.Shared.ObjectLibrary.Services;
using UiPath.Studio.Activities.Api;
using UiPath.Studio.Activities.Api.SyncObjects;
using UiPath.UIAutomationCore.Services.Contracts;
using UiPath.UIAutomationNext.Activities.ActivityValidation;
using UiPath.UIAutomationNext.Activities.Design.ActivityValidators;
using UiPath.UIAutomationNext.Activities.Design.Extensions;
using UiPath.UIAutomationNext.Activities.Design.ObjectBrowserEditors;
using UiPath.UIAutomationNext.Activities.Design.Services.Contracts;
using UiPath.UIAutomationNext.Activities.Design.ViewModels;
using UiPath.UIAutomationNext.Activities.Extensions;
using UiPath.UIAutomationNext.Contracts;
using UiPath.UIAutomationNext.Enums;
using UiPath.UIAutomationNext.Extensions;
using UiPath.UIAutomationNext.Models;

namespace UiPath.UIAutomationNext.Activities.Design.Services;

internal class SyncObjectsService : UiPath.UIAutomationNext.Contracts.ISyncObjectsService
{
    private readonly IObjectRepositoryService _objectRepositoryService;
    private readonly IUIAutomationScopeProviderService _scopeProviderService;
    private readonly IDomainParserService _domainParserService;
    private readonly IUIATelemetryService _telemetryService;
    private readonly IWindowService _windowService;
    private readonly IUserSettingsService _userSettingsService;
    private readonly IActivityValidationService _activityValidationService;

    /// <summary>
    /// Filled only while the control is visible, and emptied after dismissal notifications are
    /// sent.
    /// </summary>
    private readonly List<ISyncObjectsDismissSubscriber> _subscribers = new();

    /// <summary>
    /// Held as object and cast only inside ShowWizardInternalAsync, so the Studio SyncObjects types
    /// are named in just the NoInlining methods.
    /// </summary>
    private object _studioSyncObjectsService;
    /// <summary>
    /// Stays null until Initialize receives an IDesignLibraryService. The linking checks return a
    /// default result on null, while Sync relies on its catch-all to turn a null dereference into
    /// false.
    /// </summary>
    private IDesignLibraryService _libraryService;
    /// <summary>
    /// Set when the SyncObjectsV1 feature exists; _isV2 can only become true after this one.
    /// </summary>
    private bool _isV1;
    private bool _isV2;

    /// <summary>
    /// Stores the collaborators without null checks; _userSettingsService is the only one later
    /// used through null-conditional access.
    /// </summary>
    public SyncObjectsService(
        IObjectRepositoryService objectRepositoryService,
        IUIAutomationScopeProviderService scopeProviderService,
        IDomainParserService domainParserService,
        IUIATelemetryService telemetryService,
        IWindowService windowService,
        IUserSettingsService userSettingsService,
        IActivityValidationService activityValidationService)
    {
        _scopeProviderService = scopeProviderService;
        _objectRepositoryService = objectRepositoryService;
        _domainParserService = domainParserService;
        _telemetryService = telemetryService;
        _windowService = windowService;
        _userSettingsService = userSettingsService;
        _activityValidationService = activityValidationService;
    }

    public void AddSubscriber(ISyncObjectsDismissSubscriber subscriber)
    {
        // A subscriber added while the control is hidden is ignored, so it never receives a
        // dismissal callback.
        if (!IsControlVisible())
        {
            return;
        }

        _subscribers.Add(subscriber);
    }

    public void RemoveSubscriber(ISyncObjectsDismissSubscriber subscriber)
    {
        _subscribers.Remove(subscriber);
    }

    public void Initialize(object service, object api)
    {
        // The "as" cast leaves the field null for any other service type, which makes the linking
        // checks report "not linked".
        _libraryService = service as IDesignLibraryService;

        InitializeApi(api);
    }

    public Task ShowWizardAsync()
    {
        // Without the V2 feature nothing is shown and an already completed task is returned.
        return _isV2 ? ShowWizardInternalAsync() : Task.CompletedTask;
    }

    public void DismissControl()
    {
        _windowService.ShowInfo(string.Format(Properties.UiPath_UIAutomationNext.DismissShowSyncObjectsWizardContent,
                Documentation.GetSyncObjectsUrl()), Properties.UiPath_UIAutomationNext.DismissShowSyncObjectsWizardTitle);

        // Persisting the flag makes IsControlVisible false afterwards; with no settings service
        // the flag is not saved.
        _userSettingsService?.Update(s => s.IsSyncObjectsControlDismissed = true);

        // Notify first, then clear, so each registration gets exactly one callback. Further
        // AddSubscriber calls are dropped once the saved flag hides the control.
        _subscribers.ForEach(s => s.SyncObjectsControlDismissed());
        _subscribers.Clear();
    }

    public bool IsControlVisible()
    {
        // A null library service gives false because null == false is false, while a missing
        // settings service counts as "not dismissed".
        return _libraryService?.IsReadOnly() == false &&
               !(_userSettingsService?.Get().IsSyncObjectsControlDismissed ?? false) &&
               _isV1;
    }

    public bool CanOpenWizard()
    {
        return _isV2;
    }

    public bool ValidateActivities(object modelItem)
    {
        // True when at least one child whose value implements IHasSyncObjects fails the enforced
        // validator; a non-ModelItem or no such children gives false.
        return modelItem is ModelItem mi &&
               GetActivitiesToValidate(mi).Any(activity => !_activityValidationService.Validate<ObjectRepositoryEnforcedValidator>(activity));
    }

    public Task<ObjectRepositorySearchResult> IsLinkedByReference(IEnumerable<IObjectReference> objects)
    {
        return IsLinkedToObjectRepository(objects, CancellationToken.None);
    }

    public Task<bool> IsLinkedByContent(IObjectRepositoryTargetData target)
    {
        // The cast assumes the target also implements IObjectReference; the literal selects the
        // "Element" search type, as "Screen" does in the overload below.
        return IsLinkedToObjectRepository((IObjectReference)target, "Element", CancellationToken.None);
    }

    public Task<bool> IsLinkedByContent(IObjectRepositoryScreenData target)
    {
        return IsLinkedToObjectRepository((IObjectReference)target, "Screen", CancellationToken.None);
    }

    public async Task<bool> Sync(ISyncObjectsProvider provider)
    {
        if (provider is null)
        {
            return false;
        }

        try
        {
            // Order matters: first refresh an already linked target from its reference, then reuse
            // a match found by search, and only then create a new library object.
            if (await UpdateLinkedTargetFromLibrary(provider))
            {
                return true;
            }

            if (await SyncFromLibrary(provider))
            {
                return true;
            }

            // Creating an object needs a writable library. Telemetry is sent only when creation
            // succeeds, not for the reuse paths above.
            if (_libraryService.IsReadOnly())
            {
                return false;
            }

            var result = await SyncToLibrary(provider);
            if (result)
            {
                provider.SendTelemetry();
            }

            return result;
        }
        catch
        {
            return false;
        }
    }

    public bool IsObjectRepositorySupported(object modelItem)
    {
        return modelItem is ModelItem item && item.ItemType.GetActivityOptions().IsObjectRepositorySupported;
    }

    public Activity GetModelItemValue(object modelItem)
    {
        return (modelItem as ModelItem)?.GetCurrentValue() as Activity;
    }

    public string RemoveApplicationCardPrefix(string value)
    {
        // A null value stays null.
        return value?.RemoveApplicationCardPrefix() ?? value;
    }

    public string GetSuggestedName(object modelItem)
    {
        if (modelItem is not ModelItem item)
        {
            return string.Empty;
        }

        // The preference order is the target display name, then the item's own DisplayName, then
        // its parent's, and finally an empty string.
        var target = item.TryGetTargetDisplayName();
        if (!target.IsNullOrEmpty())
        {
            return target;
        }

        return item.Properties["DisplayName"]?.ComputedValue as string ??
               item.Parent?.Properties["DisplayName"]?.ComputedValue as string ?? string.Empty;
    }

    public string GetTaxonomyType(ITargetAnchorable target)
    {
        var taxonomy = target.GetTaxonomyType();

        // The "None" taxonomy is mapped to null, so callers get a taxonomy only when one is set.
        return taxonomy != "None" ? taxonomy : null;
    }

    public string GetScopeReference(object modelItem)
    {
        if (modelItem is not ModelItem item)
        {
            return null;
        }

        return _scopeProviderService.GetAttachedScope(item)?.ApplicationCard?.TargetApp?.Reference;
    }

    public async Task<bool> IsExtractDataObjectAsync(IObjectReference source, string candidateRef, string contentName, CancellationToken ct)
    {
        // The candidate is fetched by reference; a missing library object means it is not extract
        // data.
        var fullObject = await _libraryService.GetObject(candidateRef, ct);
        if (fullObject is null)
        {
            return false;
        }

        // The object is converted twice: once into the source's serialization shape under
        // contentName, and once into extract metadata. ExtractDataUtils then decides using both
        // results.
        var fullObjectReference = await _libraryService.FromLibraryObject(fullObject, source.GetSerializationInfo(), contentName, ct);
        var metadataRef = await _libraryService.FromLibraryObject(fullObject, new ExtractMetadataObjectReference(), ct);
        return ExtractDataUtils.IsExtractDataObject(fullObjectReference, (metadataRef as ExtractMetadataObjectReference)?.Value, fullObject);
    }

    public object GetChildModelItem(object modelItem, string propertyName)
    {
        if (modelItem is not ModelItem item)
        {
            return null;
        }

        return item.Properties.Find(propertyName)?.Value;
    }

    public string GetDomain(string url)
    {
        return _domainParserService.GetRegistrableDomainOrLocalFile(url);
    }

    public void TrackEvent<T>(T ev) where T : new()
    {
        // With telemetry disabled the event is dropped before the null check.
        if (!_telemetryService.IsEnabled)
        {
            return;
        }

        if (ev is not null)
        {
            _telemetryService.TrackEvent(ev);
        }
    }

    public Task<Platform.ObjectLibrary.LibraryObject> GetLibraryObject(string reference)
    {
        return _libraryService.GetObject(reference, CancellationToken.None);
    }

    public IVariablesProvider GetVariablesProvider(object modelItem)
    {
        return modelItem is ModelItem item ? item.GetVariablesProvider() : null;
    }

    public void SetValue(object modelItem, string propertyName, object value)
    {
        if (modelItem is not ModelItem mi)
        {
            return;
        }

        // The editing scope groups the change; if SetValue throws, Complete is skipped and the
        // scope is only disposed.
        using var scope = mi.BeginEdit();
        mi?.Properties[propertyName]?.SetValue(value);
        scope.Complete();
    }

    public void SetInArgumentValue(object modelItem, string propertyName, string value)
    {
        if (modelItem is not ModelItem mi)
        {
            return;
        }

        using var scope = mi.BeginEdit();
        mi.SetInArgumentValue(propertyName, value);
        scope.Complete();
    }

    public void ClearValue(object modelItem, string propertyName)
    {
        if (modelItem is not ModelItem mi)
        {
            return;
        }

        using var scope = mi.BeginEdit();
        mi?.Properties[propertyName]?.ClearValue();
        scope.Complete();
    }

    public string GetInArgumentValue(object modelItem, string propertyName)
    {
        if (modelItem is not ModelItem mi)
        {
            return null;
        }

        return mi.GetInArgumentValue(propertyName);
    }

    public object GetPropertyComputedValue(object modelItem, string propertyName)
    {
        if (modelItem is not ModelItem mi)
        {
            return null;
        }

        return mi.Properties[propertyName]?.ComputedValue;
    }

    public object GetPropertyValue(object modelItem, string propertyName)
    {
        if (modelItem is not ModelItem mi)
        {
            return null;
        }

        return mi.Properties[propertyName]?.Value;
    }

    public void UpdateDisplayName(object modelItem, string propertyName, ITargetAnchorable newTarget)
    {
        if (modelItem is not ModelItem mi)
        {
            return;
        }

        var currentTarget = mi.GetValue<ITargetAnchorable>(propertyName);
        // The rename happens only when the current display name still equals the one derived from
        // the current target, so a name the user has customized is kept.
        if (mi.GetDisplayName(currentTarget) != mi.GetDisplayName())
        {
            return;
        }

        using var scope = mi.BeginEdit();
        mi.UpdateDisplayName(newTarget);
        scope.Complete();
    }

    public string GetTargetDisplayName(object modelItem, string displayName)
    {
        if (modelItem is not ModelItem mi)
        {
            return displayName;
        }

        // Falls back to the given displayName when no target name can be derived.
        var name = mi?.TryGetTargetDisplayName(displayName);
        if (!name.IsNullOrEmpty())
        {
            return name;
        }

        return displayName;
    }

    public void PrepareLibraryObjectData(IReadOnlyCollection<IObjectReference> objects, object modelItem)
    {

        if (modelItem is not ModelItem mi)
        {
            return;
        }

        if (!objects.Any())
        {
            return;
        }

        // Only ObjectRepositoryData items are updated, using the variables visible from this model
        // item.
        objects.OfType<ObjectRepositoryData>().ForEach(td =>
        {
            td.UpdateUsedVariables(mi.GetVariablesProvider());
        });
    }

    public void PrepareModernLibraryObjectData(IReadOnlyCollection<IObjectReference> objects, object modelItem)
    {
        if (modelItem is not ModelItem mi)
        {
            return;
        }

        if (!objects.Any())
        {
            return;
        }

        objects.OfType<ObjectRepositoryData>().ForEach(td =>
        {
            td.UpdateUsedVariables(mi.GetVariablesProvider());

            // Target data also has its anchorable reset and its activity type set from the model
            // item's type.
            if (td is ObjectRepositoryTargetData targetData)
            {
                targetData.TargetAnchorable?.Reset();
                targetData.SetActivityType(mi.ItemType.ToSelectionActivityType());
            }
        });
    }

    private async Task<bool> UpdateLinkedTargetFromLibrary(ISyncObjectsProvider provider)
    {
        if (!provider.SupportsLinkedTargetUpdate())
        {
            return false;
        }

        // The objects count as linked only if the first object's reference resolves in the
        // library.
        var result = await IsLinkedByReference(provider.GetLibraryObjectData());
        if (!result.IsLinked)
        {
            return false;
        }

        // The provider's data is replaced with the objects rebuilt from the library.
        provider.SetObjectLibraryData(result.Objects);
        return true;
    }

    private async Task<bool> SyncFromLibrary(ISyncObjectsProvider provider)
    {
        var objects = provider.GetLibraryObjectData().ToList();
        if (!objects.Any())
        {
            return false;
        }

        // The first object that yields a search hit wins; null means no reusable object was found.
        var existingObject = await SearchReusableObject(objects, provider, CancellationToken.None);
        if (existingObject is null)
        {
            return false;
        }

        // Every object is rebuilt from the same library object, each keeping its own serialization
        // info, and the list entries are replaced in place.
        for (var i = 0; i < objects.Count; i++)
        {
            objects[i] = await _libraryService.FromLibraryObject(existingObject, objects[i].GetSerializationInfo(), CancellationToken.None);
        }

        provider.SetObjectLibraryData(objects);
        return true;
    }

    private async Task<bool> SyncToLibrary(ISyncObjectsProvider provider)
    {
        var objects = provider.GetLibraryObjectData().ToList();
        if (!objects.Any())
        {
            return false;
        }

        // The provider prepares its objects before the name is derived and the object is created.
        provider.PrepareLibraryObjectData(objects);

        var suggestedName = provider.GetSuggestedName();
        // Invalid file-name characters are stripped. For example, on Windows "Save: File?" becomes
        // "Save File", because ':' and '?' are invalid there.
        var validName = new string(suggestedName.Where(c => !Path.GetInvalidFileNameChars().Contains(c)).ToArray());

        // Only the null check on the created object is used; the provider then receives the same
        // list that was passed to the creation call.
        var existingObject = await CreateLibraryObject(validName, objects, provider, CancellationToken.None);
        if (existingObject is null)
        {
            return false;
        }

        provider.SetObjectLibraryData(objects);
        return true;
    }

    private async Task<Platform.ObjectLibrary.LibraryObject> SearchReusableObject(List<IObjectReference> objects, ISyncObjectsProvider provider, CancellationToken ct)
    {
        // The provider decides whether the search looks for a screen or an element.
        var type = provider.TargetIsScreen() ? "Screen" : "Element";

        foreach (var item in objects)
        {
            // The provider filters candidates through GetSearchCandidate. A non-empty result is a
            // reference, which is then loaded as the full object.
            var searchResult = await _libraryService.Search(null, item, GetSearchCandidate(item, provider), type, ct);
            if (!searchResult.IsNullOrEmpty())
            {
                return await _libraryService.GetObject(searchResult, ct);
            }
        }

        return null;
    }

    private async Task<Platform.ObjectLibrary.LibraryObject> CreateLibraryObject(string objectName, List<IObjectReference> objects, ISyncObjectsProvider provider, CancellationToken ct)
    {
        // Screens are created under an application, and elements under a screen.
        return provider.TargetIsScreen()
            ? await CreateScreenLibraryObject(objectName, objects, provider, ct)
            : await CreateElementLibraryObject(objectName, objects, provider, ct);
    }

    private async Task<Platform.ObjectLibrary.LibraryObject> CreateScreenLibraryObject(string objectName, List<IObjectReference> objects, ISyncObjectsProvider provider, CancellationToken ct)
    {
        // Without an app reference no screen is created, so SyncToLibrary returns false.
        var app = await GetOrCreateAppReferenceAsync(objectName, objects, ct);
        if (app.IsNullOrEmpty())
        {
            return null;
        }

        return await _libraryService.CreateRawObject("Screen", null, objectName, app, objects, ct);
    }

    private async Task<Platform.ObjectLibrary.LibraryObject> CreateElementLibraryObject(string objectName, List<IObjectReference> objects, ISyncObjectsProvider provider, CancellationToken ct)
    {
        var screen = await GetOrCreateParentReferenceAsync(provider);
        if (screen.IsNullOrEmpty())
        {
            return null;
        }

        // Elements also carry the provider's taxonomy type, which may be null.
        return await _libraryService.CreateRawObject("Element", provider.GetTaxonomyType(), objectName, screen, objects, ct);
    }

    private async Task<string> GetOrCreateParentReferenceAsync(ISyncObjectsProvider provider)
    {
        var reference = provider.GetParentReference();
        // The provider's parent reference is used only when it is set and writable; otherwise a
        // screen is found or created from the target and its variables.
        if (!reference.IsNullOrEmpty() && !_libraryService.IsReadOnly(reference))
        {
            return reference;
        }

        return await _objectRepositoryService.FindOrCreateScreenAsync(provider.GetTargetAnchorable(), provider.GetVariablesProvider(), CancellationToken.None);
    }

    private async Task<string> GetOrCreateAppReferenceAsync(string objectName, List<IObjectReference> objects, CancellationToken ct)
    {
        // The app is derived from the first object only, and it must be screen data; otherwise no
        // app is created.
        if (objects.FirstOrDefault() is not IObjectRepositoryScreenData target)
        {
            return null;
        }

        return await _objectRepositoryService.FindOrCreateAppAsync(target.TargetApp, objectName, ct);
    }

    private async Task<ObjectRepositorySearchResult> IsLinkedToObjectRepository(IEnumerable<IObjectReference> objectReferences, CancellationToken token)
    {
        if (_libraryService == null)
        {
            return ObjectRepositorySearchResult.Default;
        }

        var objects = objectReferences.ToList();
        if (!objects.Any())
        {
            return ObjectRepositorySearchResult.Default;
        }

        // Only the first object's reference is used to find the library object. All objects are
        // then converted from that single object.
        var reference = objects.FirstOrDefault()?.Reference;
        if (string.IsNullOrWhiteSpace(reference))
        {
            return ObjectRepositorySearchResult.Default;
        }
        
        try
        {
            // The lookup and conversions run on a thread-pool task using the caller's token. A
            // missing library object yields null objects.
            var libObjects = await Task.Run(async () =>
            {
                var libraryObject = await _libraryService.GetObject(reference, token);
                if (libraryObject is null)
                {
                    return null;
                }
                
                for (var i = 0; i < objects.Count; i++)
                {
                    objects[i] = await _libraryService.FromLibraryObject(libraryObject, objects[i].GetSerializationInfo(), token);
                }
                return objects;
            }, token);

            return new ObjectRepositorySearchResult(libObjects);
        }
        catch (Exception e)
        {
            // Errors are traced and reported as "not linked" instead of being rethrown.
            e.Trace(TraceEventType.Error);
            return ObjectRepositorySearchResult.Default;
        }
    }

    private async Task<bool> IsLinkedToObjectRepository(IObjectReference target, string type, CancellationToken token)
    {
        if (_libraryService == null)
        {
            return false;
        }

        try
        {
            // Called without a provider, so the search criteria accept every candidate.
            var result = await Task.Run(() => _libraryService.Search(null, target, GetSearchCandidate(target), type, token));
            return !result.IsNullOrEmpty();
        }
        catch (Exception e)
        {
            e.Trace(TraceEventType.Error);
            return false;
        }
    }

    private void InitializeApi(object api)
    {
        if (api is not IWorkflowDesignApi designApi)
        {
            return;
        }

        // V2 is checked only after V1, so SyncObjectsV2 alone enables nothing.
        if (!designApi.HasFeature("SyncObjectsV1"))
        {
            return;
        }

        _isV1 = true;

        if (!designApi.HasFeature("SyncObjectsV2"))
        {
            return;
        }

        InitializeSyncObjectsV2(designApi);
    }

    /// <summary>
    /// NoInlining keeps this body separate, so the JIT reaches the Studio SyncObjects API members
    /// only when V2 is present.
    /// </summary>
    [MethodImpl(MethodImplOptions.NoInlining)]
    private void InitializeSyncObjectsV2(IWorkflowDesignApi designApi)
    {
        _studioSyncObjectsService = designApi.SyncObjectsService;
        _isV2 = true;
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    private Task ShowWizardInternalAsync()
    {
        // Returns a null task when the stored service is not the Studio ISyncObjectsService.
        return (_studioSyncObjectsService as UiPath.Studio.Activities.Api.SyncObjects.ISyncObjectsService)
               ?.ShowWizard(new SyncObjectsShowWizardArgs { FocusObjectBrowser = true });
    }

    /// <summary>
    /// Without a provider every candidate is accepted. With one, a null candidate reference is
    /// rejected and the provider decides the rest.
    /// </summary>
    private static SearchCandidateCriteria GetSearchCandidate(IObjectReference source, ISyncObjectsProvider provider = null)
    {
        return new SearchCandidateCriteria(async (_, candidateRef, contentName, _, ct) =>
        {
            if (provider is null)
            {
                return true;
            }

            return candidateRef != null && await provider.GetSearchCandidateAsync(source, candidateRef, contentName, ct);
        });
    }

    private static IEnumerable<Activity> GetActivitiesToValidate(ModelItem modelItem)
    {
        // A null model item yields an empty sequence. Children are selected by an IHasSyncObjects
        // value, and the "as" cast can produce null entries for values that are not activities.
        return (modelItem?.GetChildren(mi => mi.GetCurrentValue() is Platform.SyncObjects.IHasSyncObjects) ?? Array.Empty<ModelItem>())
               .Select(activity => activity.GetCurrentValue() as Activity);
    }
}
