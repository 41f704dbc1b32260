/*
 * Keeps one TaskCompletionSource per integer id, so a caller can await a result that arrives later
 * from elsewhere. Create hands out the task for an id, reusing a pending one if present. Each
 * TrySet method removes the entry before completing its task, so an id completes at most once and
 * later calls for it return false. TryCancelAll cancels and forgets every pending entry.
 */
using System;
using System.Collections.Concurrent;
using System.Threading;
using System.Threading.Tasks;

namespace UiPath.UIAutomationNext.Activities.Design.PlatformWebServerless.Communication
{
    internal class TaskCollection<T>
    {
        /// <summary>
        /// Concurrent, because ids are created and completed from different threads.
        /// </summary>
        private readonly ConcurrentDictionary<int, TaskCompletionSource<T>> _completionSources = new ConcurrentDictionary<int, TaskCompletionSource<T>>();

        public Task<T> Create(int id)
        {
            // A repeated Create for a pending id returns the same task, so both callers observe
            // one result.
            if (_completionSources.TryGetValue(id, out var currentSource))
            {
                return currentSource.Task;
            }

            var completionSource = new TaskCompletionSource<T>();

            _completionSources.AddOrUpdate(
                    id,
                    (_) =>
                    {
                        return completionSource;
                    },
                    (_, __) =>
                    {
                        return completionSource;
                    });

            return completionSource.Task;
        }

        public bool TrySetResult(int id, T data)
        {
            // Removal decides which caller completes the source; a second caller for the same id
            // finds nothing and gets false.
            if (!_completionSources.TryRemove(id, out TaskCompletionSource<T> source))
            {
                return false;
            }

            // The source is created without RunContinuationsAsynchronously, so code awaiting the
            // task may continue inline inside this call.
            return source.TrySetResult(data);
        }

        public bool TrySetException(int id, Exception exception)
        {
            if (!_completionSources.TryRemove(id, out TaskCompletionSource<T> source))
            {
                return false;
            }

            return source.TrySetException(exception);
        }

        public bool TrySetCanceled(int id, CancellationToken token = default)
        {
            if (!_completionSources.TryRemove(id, out TaskCompletionSource<T> source))
            {
                return false;
            }

            return source.TrySetCanceled(token);
        }

        public void TryCancelAll(CancellationToken token = default)
        {
            // Values returns a snapshot, so clearing the dictionary next does not empty the
            // collection being iterated.
            var sources = _completionSources.Values;
            _completionSources.Clear();

            foreach (var source in sources)
            {
                source.TrySetCanceled(token);
            }
        }
    }
}
