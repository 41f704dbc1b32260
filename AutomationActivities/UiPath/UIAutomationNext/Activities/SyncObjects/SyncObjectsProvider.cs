using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using UiPath.Shared.ObjectLibrary;
using UiPath.UIAutomationNext.Contracts;

namespace UiPath.UIAutomationNext.Activities.SyncObjects
{
    /// <summary>
    /// A step's side of a sync with the object repository, made of the delegates the metadata
    /// providers fill in. A delegate left unset answers with nothing: no objects, no name, no
    /// linked-target update, not a screen; a search candidate is then always taken.
    /// </summary>
    internal class SyncObjectsProvider : ISyncObjectsProvider
    {
        /// <summary>
        /// The interface is implemented explicitly because its methods share these property names.
        /// Calls through ISyncObjectsProvider get the fallbacks below.
        /// </summary>
        public Func<IEnumerable<IObjectReference>> GetLibraryObjectData { get; set; }

        public Func<ITargetAnchorable> GetTargetAnchorable { get; set; }

        public Func<string> GetSuggestedName { get; set; }

        public Action<IReadOnlyCollection<IObjectReference>> PrepareLibraryObjectData { get; set; }

        public Func<string> GetParentReference { get; set; }

        public Func<string> GetTaxonomyType { get; set; }

        public Func<IVariablesProvider> GetVariablesProvider { get; set; }

        public Func<bool> SupportsLinkedTargetUpdate { get; set; }

        public Func<bool> TargetIsScreen { get; set; }

        public Action<IEnumerable<IObjectReference>> SetObjectLibraryData { get; set; }

        public Func<IObjectReference, string, string, CancellationToken, Task<bool>> GetSearchCandidateAsync { get; set; }

        public Action SendTelemetry { get; set; }

        /// <summary>
        /// The empty array also stands in when a set delegate returns null, so callers can always
        /// enumerate the result.
        /// </summary>
        IEnumerable<IObjectReference> ISyncObjectsProvider.GetLibraryObjectData() => GetLibraryObjectData?.Invoke() ?? Array.Empty<IObjectReference>();

        /// <summary>
        /// With no delegate, this and the other reference-returning members yield null.
        /// </summary>
        ITargetAnchorable ISyncObjectsProvider.GetTargetAnchorable() => GetTargetAnchorable?.Invoke();

        string ISyncObjectsProvider.GetSuggestedName() => GetSuggestedName?.Invoke();

        void ISyncObjectsProvider.PrepareLibraryObjectData(IReadOnlyCollection<IObjectReference> objects) => PrepareLibraryObjectData?.Invoke(objects);

        string ISyncObjectsProvider.GetParentReference() => GetParentReference?.Invoke();

        string ISyncObjectsProvider.GetTaxonomyType() => GetTaxonomyType?.Invoke();

        IVariablesProvider ISyncObjectsProvider.GetVariablesProvider() => GetVariablesProvider?.Invoke();

        bool ISyncObjectsProvider.SupportsLinkedTargetUpdate() => SupportsLinkedTargetUpdate?.Invoke() ?? false;

        bool ISyncObjectsProvider.TargetIsScreen() => TargetIsScreen?.Invoke() ?? false;

        void ISyncObjectsProvider.SetObjectLibraryData(IEnumerable<IObjectReference> objects) => SetObjectLibraryData?.Invoke(objects);

        /// <summary>
        /// The ?? applies to the returned task, so a set delegate that returns null also counts as
        /// accepting the candidate.
        /// </summary>
        Task<bool> ISyncObjectsProvider.GetSearchCandidateAsync(IObjectReference source, string candidateRef, string contentName, CancellationToken ct) =>
            GetSearchCandidateAsync?.Invoke(source, candidateRef, contentName, ct) ?? Task.FromResult(true);

        void ISyncObjectsProvider.SendTelemetry() => SendTelemetry?.Invoke();
    }
}
