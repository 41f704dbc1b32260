using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using UiPath.Platform.ObjectLibrary;

namespace UiPath.Shared.ObjectLibrary.Repositories
{
    /// <summary>
    /// Holds one object of a source for a single writer, from BeginTransaction until it is
    /// disposed, so that two writes of the same object's contents never interleave. The writes go
    /// to Repo, the source that holds the object.
    /// </summary>
    internal sealed class RepositoryTransaction : IDisposable
    {
        private static readonly Dictionary<string, SemaphoreSlim> s_locks = new Dictionary<string, SemaphoreSlim>();
        private readonly SemaphoreSlim _lock;

        private RepositoryTransaction(ObjectRepository repo, SemaphoreSlim objectLock)
        {
            Repo = repo;
            _lock = objectLock;
        }

        public ObjectRepository Repo { get; }

        public bool IsCommitted { get; private set; }

        public static async Task<RepositoryTransaction> Begin(ObjectRepository repo, string reference, CancellationToken ct)
        {
            SemaphoreSlim objectLock;
            lock (s_locks)
            {
                var key = repo.Id + "/" + reference;
                if (!s_locks.TryGetValue(key, out objectLock))
                {
                    s_locks[key] = objectLock = new SemaphoreSlim(1, 1);
                }
            }

            await objectLock.WaitAsync(ct);
            return new RepositoryTransaction(repo, objectLock);
        }

        public Task Commit()
        {
            IsCommitted = true;
            return Task.CompletedTask;
        }

        public void Dispose()
        {
            _lock.Release();
        }
    }
}
