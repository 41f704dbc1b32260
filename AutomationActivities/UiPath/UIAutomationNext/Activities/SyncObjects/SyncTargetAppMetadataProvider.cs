/*
 * Answers sync-object queries for an application-card model item: whether it has content, whether
 * its target app is linked to a matching object repository entry, and how to sync it. Both
 * services are resolved once, at construction, from the runtime service resolver. SyncAsync builds
 * a provider whose callbacks hand the sync service a shallow copy of the card's target app, write
 * the linked target app and the library object's name back onto the model item, and send
 * telemetry. Model items whose value is not an application card report no content, not
 * synchronized, and a failed sync.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using UiPath.Platform.SyncObjects;
using UiPath.UIAutomationNext.Activities.Services;
using Activities = System.Activities;
using UiPath.UIAutomationNext.Extensions;
using UiPath.UIAutomationNext.Models;
using UiPath.UIAutomationNext.Contracts;
using UiPath.UIAutomationNext.Services;
using UiPath.UIAutomationNext.Telemetry;
using UiPath.Shared.Activities;

namespace UiPath.UIAutomationNext.Activities.SyncObjects
{
    public class SyncTargetAppMetadataProvider : ISyncObjectsMetadataProvider
    {
        private readonly ISyncObjectsService _syncObjectsService;
        private readonly ISelectorService _selectorService;

        public SyncTargetAppMetadataProvider() : this(RuntimeServiceResolver.Instance) { }

        private SyncTargetAppMetadataProvider(IServiceResolver serviceResolver)
        {
            _syncObjectsService = serviceResolver.Get<ISyncObjectsService>();
            _selectorService = serviceResolver.Get<ISelectorService>();
        }

        /// <summary>
        /// The priority is a fixed 0 for every model item; the target-based provider in this
        /// namespace returns 3.
        /// </summary>
        public Task<int> GetPriorityAsync(object modelItem)
        {
            return Task.FromResult(0);
        }

        public Task<bool> IsReadOnlyAsync(object modelItem)
        {
            return Task.FromResult(false);
        }

        public Task<bool> HasContentAsync(object modelItem)
        {
            var targetApp = _syncObjectsService.GetModelItemValue(modelItem) as NApplicationCard;

            // The null-conditional call turns a non-card value or a card without content into
            // false.
            return Task.FromResult(targetApp?.HasContent() == true);
        }

        public async Task<bool> IsSynchronizedAsync(object modelItem)
        {
            var activity = _syncObjectsService.GetModelItemValue(modelItem);

            if (!(activity is NApplicationCard appCard))
            {
                return false;
            }

            // Being linked is not enough: the first returned object's target app must also match
            // the card's own target app, and when IsLinked is false the && stops before First() is
            // called.
            var result = await _syncObjectsService.IsLinkedByReference(GetObjects(appCard.TargetApp));
            return result.IsLinked && result.Objects.First().GetTargetApp().ObjectLibraryEquals(appCard.TargetApp);
        }

        public async Task<bool> SyncAsync(object modelItem)
        {
            var activity = _syncObjectsService.GetModelItemValue(modelItem);

            if (!(activity is NApplicationCard appCard))
            {
                return false;
            }

            var provider = GetProvider(appCard.TargetApp, modelItem);
            return await _syncObjectsService.Sync(provider);
        }

        public void Dispose()
        {
        }

        /// <summary>
        /// Wraps a shallow copy of the target app in a one-element array, so the sync service never
        /// works on the card's own instance; a null target app yields an array holding whatever
        /// FromTargetApp returns for null.
        /// </summary>
        private static IEnumerable<UiPath.Shared.ObjectLibrary.IObjectReference> GetObjects(TargetApp targetApp)
        {
            return new ObjectRepositoryScreenData[]
            {
                ObjectRepositoryScreenData.FromTargetApp(((UiPath.Shared.ObjectLibrary.IObjectReference)targetApp)?.ShallowCopy())
            };
        }

        private SyncObjectsProvider GetProvider(TargetApp targetApp, object modelItem)
        {
            // Runs when the sync service hands back library data, and writes to the model item
            // only when that data yields a target app with a non-empty reference that resolves to
            // a library object.
            async Task UpdateTargetApp(IEnumerable<UiPath.Shared.ObjectLibrary.IObjectReference> objects)
            {
                var targetObject = objects.SingleOrDefaultSafe()?.GetTargetApp();
                // If targetObject is null, the ?. yields null, !null stays null and null == true
                // is false, so the block is skipped exactly as for an empty reference.
                if (!targetObject?.Reference.IsNullOrEmpty() == true)
                {
                    if (await _syncObjectsService.GetLibraryObject(targetObject.Reference) is {} libraryObject)
                    {
                        _syncObjectsService.SetValue(modelItem, "TargetApp", targetObject);

                        // An empty library name leaves the card's current DisplayName unchanged.
                        if (!libraryObject.Name.IsNullOrEmpty())
                        {
                            _syncObjectsService.SetValue(modelItem, "DisplayName", libraryObject.Name);
                        }
                    }
                }
            }

            void SendTelemetry()
            {
                // Without a target app there is nothing to report, so no event is tracked.
                if (targetApp == null)
                {
                    return;
                }

                // A browser card reports the domain of its URL as the path, while a desktop card
                // reports its file path; the window title from the selector is anonymized before
                // sending.
                var isBrowser = targetApp.BrowserType != Enums.NBrowserType.None;
                var actualTargetApp = isBrowser ? targetApp.Url.AsString() : targetApp.FilePath.AsString();
                var domainName = isBrowser ? _syncObjectsService.GetDomain(targetApp.Url.AsString()) : actualTargetApp;
                var addScreenTelemetry = new AddScreenToObjectRepositoryEvent(isBrowser)
                {
                    BrowserType = targetApp.BrowserType,
                    Path = domainName,
                    AppTitle = _selectorService.GetTitle(targetApp.Selector.AsString())?.Anonymize(),
                    AppArguments = targetApp.Arguments.AsString()
                };

                _syncObjectsService.TrackEvent(addScreenTelemetry);
            }

            // The card is always presented as a screen, and the suggested name has the
            // application-card prefix removed before it is offered.
            return new SyncObjectsProvider
            {
                GetLibraryObjectData = () => GetObjects(targetApp),
                PrepareLibraryObjectData = objects => _syncObjectsService.PrepareLibraryObjectData(objects, modelItem),
                TargetIsScreen = () => true,
                SupportsLinkedTargetUpdate = () => true,
                GetSuggestedName = () => _syncObjectsService.RemoveApplicationCardPrefix(_syncObjectsService.GetSuggestedName(modelItem)),
                SetObjectLibraryData = async objects => await UpdateTargetApp(objects),
                SendTelemetry = SendTelemetry,
            };
        }
    }
}
