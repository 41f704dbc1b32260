/*
 * Defines the descriptor-specific side of an interactive selection session. Most operations
 * receive the current ISelectionContext and an IProgressCallback for user feedback. Many return
 * ISelectionChanges or IAppSelectionChanges describing what the session should add, remove or
 * update. Members cover hit-testing at a point, reacting to added, removed, selected or unselected
 * elements and regions, validation, live refresh, positions, zoom, and the start, initialization
 * and custom-data updates of a session.
 */
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using UiPath.Shared.Recorder.Contracts;
using UiPath.Shared.Recorder.Main.Contracts;
using UiPath.Shared.Recorder.Enums;

namespace UiPath.Shared.Recorder.Design.Contracts
{
    internal interface IDescriptorProvider
    {
        /// <summary>
        /// Returns an IElementInfo, the same type that the added, removed and selected handlers
        /// below take.
        /// </summary>
        Task<IElementInfo> GetElementAtPositionAsync(
            ElementType elementType,
            System.Drawing.Point point,
            ISelectionContext context,
            IProgressCallback callback,
            CancellationToken token);

        /// <summary>
        /// Unlike ElementAddedAsync, this reports application-level changes through
        /// IAppSelectionChanges.
        /// </summary>
        Task<IAppSelectionChanges> ApplicationAddedAsync(
            IElementInfo added,
            ISelectionContext context,
            IProgressCallback callback,
            CancellationToken token);

        Task<ISelectionChanges> ElementAddedAsync(
            IElementInfo added,
            ISelectionContext context,
            IProgressCallback callback,
            CancellationToken token);

        Task<ISelectionChanges> ElementRemovedAsync(
            IElementInfo removed,
            ISelectionContext context,
            IProgressCallback callback,
            CancellationToken token);

        Task<ISelectionChanges> RegionSelectedAsync(
            IRegionInfo regionInfo,
            ISelectionContext context,
            IProgressCallback callback,
            CancellationToken token);

        /// <summary>
        /// Validates against the given application and returns the resulting selection changes.
        /// </summary>
        Task<ISelectionChanges> ValidateAsync(
            IDescriptorElement application,
            ISelectionContext context,
            IProgressCallback callback,
            CancellationToken token);

        Task ElementSelectedAsync(
            IElementInfo selected,
            ISelectionContext context,
            IProgressCallback callback,
            CancellationToken token);

        Task ElementUnselectedAsync(
            ISelectionContext context,
            IProgressCallback callback,
            CancellationToken token);

        /// <summary>
        /// reason tells the provider why live elements are being requested.
        /// </summary>
        Task<ISelectionChanges> GetLiveElements(
            SelectionRefreshReason reason,
            ISelectionContext context,
            IProgressCallback callback,
            CancellationToken token);

        Task<IAppSelectionChanges> GetLiveApplications(
            ISelectionContext context,
            IProgressCallback callback,
            CancellationToken token);

        Task<SelectionElementsPositionData> GetPositionsAsync(ISelectionContext context, CancellationToken token);

        Task<float> GetAppZoomFactor(IDescriptorElement element);

        /// <summary>
        /// Of SelectionInitialized, SelectionStarted and SelectionUpdated, only SelectionUpdated
        /// returns changes and takes custom data.
        /// </summary>
        Task SelectionInitialized(
            ISelectionContext context,
            CancellationToken token);


        Task<ISelectionChanges> SelectionUpdated(
            ISelectionContext context,
            ISelectionCustomData customData,
            IProgressCallback callback,
            CancellationToken token);

        Task SelectionStarted(ISelectionContext context, IProgressCallback callback, CancellationToken token);

        /// <summary>
        /// Like SelectionUpdated, but scoped to one application.
        /// </summary>
        Task<ISelectionChanges> ProcessCustomDataAsync(
            IDescriptorElement application,
            ISelectionContext context,
            IProgressCallback callback,
            ISelectionCustomData customData,
            CancellationToken token);

        /// <summary>
        /// Synchronous check, given the elements being confirmed, of whether validation must run
        /// first.
        /// </summary>
        bool RequiresValidateOnConfirm(IReadOnlyCollection<IElementInfo> elements);
    }
}
