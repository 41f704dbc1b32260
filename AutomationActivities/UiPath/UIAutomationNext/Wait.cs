/*
 * Polls a condition, synchronous or asynchronous, every 100 milliseconds until it is true, the
 * timeout passes or cancellation is requested. Each For overload builds a Wait holding only one of
 * the two condition fields and calls the matching execute method, so the other field stays null.
 */
using System;
using System.Diagnostics;
using System.Threading;
using System.Threading.Tasks;

namespace UiPath.UIAutomationNext
{
    internal class Wait
    {
        private readonly Func<bool> _condition;
        private readonly Func<Task<bool>> _conditionTask;
        private readonly int _timeout;
        private readonly CancellationToken _token;

        private Wait(Func<bool> condition, int timeout, CancellationToken token)
        {
            _condition = condition;
            _timeout = timeout;
            _token = token;
        }

        private Wait(Func<Task<bool>> condition, int timeout, CancellationToken token)
        {
            _conditionTask = condition;
            _timeout = timeout;
            _token = token;
        }

        private async Task<bool> Execute()
        {
            var sw = new Stopwatch();
            sw.Start();

            bool result;

            // The condition is evaluated before the time check, so it always runs at least once,
            // even with a zero or negative timeout, and once more after the timeout expires.
            // Example with timeout 250: checks happen near 0, 100, 200 and 300 ms, and the result
            // of the last one is returned.
            while (!(result = _condition.Invoke()) && sw.ElapsedMilliseconds <= _timeout)
            {
                // Cancellation seen here returns false. A token cancelled during the delay instead
                // makes Task.Delay throw TaskCanceledException out of this method.
                if (_token.IsCancellationRequested)
                {
                    return false;
                }

                await Task.Delay(100, _token);
            }

            return result;
        }

        private async Task<bool> ExecuteTask()
        {
            var sw = new Stopwatch();
            sw.Start();

            bool result;

            // Same loop as Execute, but the condition is awaited each round, so a slow condition
            // stretches the gap between checks.
            while (!(result = await _conditionTask.Invoke()) && sw.ElapsedMilliseconds <= _timeout)
            {
                if (_token.IsCancellationRequested)
                {
                    return false;
                }

                await Task.Delay(100, _token);
            }

            return result;
        }

        public static Task<bool> For(Func<bool> condition, int timeout, CancellationToken token)
        {
            var wait = new Wait(condition, timeout, token);
            return wait.Execute();
        }

        public static Task<bool> For(Func<Task<bool>> condition, int timeout, CancellationToken token)
        {
            var wait = new Wait(condition, timeout, token);
            return wait.ExecuteTask();
        }
    }
}
