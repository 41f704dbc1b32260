using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using UiPath.Platform.ObjectLibrary;
using UiPath.Shared.Contracts;
using UiPath.Shared.ObjectLibrary.Design;
using UiPath.Studio.Activities.Api.ObjectLibrary;

namespace UiPath.Shared.ObjectLibrary.Repositories
{
    /// <summary>
    /// The library that the designers edit: its sources, of which one may be written.
    /// </summary>
    internal class DesignRepository : AggregateRepository
    {
        /// <summary>A library of one source, which may be written.</summary>
        public DesignRepository(ObjectRepository repo)
            : this(new[] { repo }, repo.Id)
        {
        }

        /// <summary>
        /// The writable source goes first, so that new roots land in it; a null id leaves the library
        /// read-only.
        /// </summary>
        public DesignRepository(IEnumerable<ObjectRepository> sources, string writableSourceId)
            : base(sources.OrderBy(s => s.Id == writableSourceId ? 0 : 1))
        {
            WritableSourceId = writableSourceId;
        }

        public string WritableSourceId { get; }

        /// <summary>
        /// The library of the sources that the design host tells of; the host's default source is
        /// the one written, when it can be. Without the object library feature there is none.
        /// </summary>
        public static Task<DesignRepository> FromDesignerContract(Func<string, DesignerContract> contractRetriever)
        {
            var repository = new TaskCompletionSource<DesignRepository>();
            var contract = contractRetriever(ObjectRepositorySettings.FeatureKey);
            ObjectRepositorySettings.IsV2 = contractRetriever(ObjectRepositorySettings.FeatureKeyV2).IsSupported();
            var listening = contract.TryInvoke(c =>
            {
                c.UnSafe().ObjectLibrary.Objects.InvokeOnSourcesChanged(args => repository.TrySetResult(FromSources(args)));
                return true;
            });
            if (!listening)
            {
                repository.TrySetResult(null);
            }

            return repository.Task;
        }

        private static DesignRepository FromSources(ISourcesChangedArgs args)
        {
            var sources = args.ObjectSources ?? new List<IObjectSource>();
            var writable = args.DefaultSource is { CanWrite: true } ? args.DefaultSource : sources.FirstOrDefault(s => s.CanWrite);
            ObjectRepositorySettings.IsReadOnly = writable == null;
            return new DesignRepository(sources.Select(s => ObjectRepository.Open(s.Id, s.Uri)), writable?.Id);
        }

        /// <summary>
        /// Whether the object lives in the writable source; whenUnknown answers for a reference that
        /// no source holds.
        /// </summary>
        public bool IsWriteable(string reference, bool whenUnknown)
        {
            var source = FindSource(reference, CancellationToken.None).GetAwaiter().GetResult().Source;
            return source == null ? whenUnknown : source.Id == WritableSourceId;
        }

        public async Task<RepositoryTransaction> BeginTransaction(string reference, CancellationToken ct)
        {
            var source = (await FindSource(reference, ct)).Source
                ?? throw new InvalidOperationException($"The object '{reference}' is not in the library.");
            return await RepositoryTransaction.Begin(source, reference, ct);
        }
    }
}
