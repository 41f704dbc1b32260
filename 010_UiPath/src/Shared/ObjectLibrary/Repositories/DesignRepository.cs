using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using UiPath.Platform.ObjectLibrary;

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
