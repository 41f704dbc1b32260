/*
 * Calls a function repeatedly until it returns a non-default value, through a synchronous Do and
 * an asynchronous DoAsync. Both treat a thrown exception like a default result: they trace it and
 * try again while the attempt limit and timeout allow. Both return default(T) when they give up.
 * Do retries back to back, while DoAsync can wait between attempts and can rethrow the last
 * exception.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Threading.Tasks;
using UiPath.UIAutomationNext.Extensions;

namespace UiPath.UIAutomationNext.Utils
{
    internal class Retry<T>
    {
        private readonly int _timeout;
        private readonly int _numberOfTimes;
        private readonly Func<T> _toRetry;

        private Retry(Func<T> toRetry, int timeout, int numberOfTimes)
        {
            _toRetry = toRetry;
            _timeout = timeout;
            _numberOfTimes = numberOfTimes;
        }

        private T Execute()
        {
            // The stopwatch stays null when there is no timeout, which makes the loop condition
            // always true. Only the count limit can then stop it, and with neither limit set the
            // loop runs until a non-default result.
            Stopwatch stopwatch = null;
            
            if (_timeout > 0)
            {
                stopwatch = Stopwatch.StartNew();
            }

            var replayCount = 0;
            
            do
            {
                try
                {
                    var result = _toRetry.Invoke();

                    // default(T) counts as failure: null for reference types, 0 for int, false for
                    // bool. So a genuine 0 or false result is retried like a failure.
                    if (!EqualityComparer<T>.Default.Equals(result, default(T)))
                    {
                        return result;
                    }
                }
                catch (Exception e)
                {
                    e.Trace();
                }

                // numberOfTimes counts retries after the first call. With the default of 1 and no
                // timeout, the first failure makes replayCount 1 and the loop goes on; the second
                // makes it 2, which exceeds 1, so the function runs twice in all. With both limits
                // set, whichever is reached first stops the loop.
                if (_numberOfTimes > 0)
                {
                    replayCount++;
                    if (replayCount > _numberOfTimes)
                    {
                        break;
                    }
                }

            } while (stopwatch == null || stopwatch.ElapsedMilliseconds < _timeout);

            return default(T);
        }

        public static T Do(Func<T> toRetry, int timeout = 0, int numberOfTimes = 1)
        {
            var retry = new Retry<T>(toRetry, timeout, numberOfTimes);
            return retry.Execute();
        }

        /// <summary>
        /// The asynchronous form of Do: retries until a non-default result, while the attempts
        /// (retryCount after the first, none when zero or less) and the timeout (none when zero or
        /// less) allow, waiting between attempts as delayOptions says. Exceptions are traced when
        /// trace is set, and the last one is rethrown when rethrow is set.
        /// </summary>
        public static async Task<T> DoAsync(Func<Task<T>> toRetry, int timeout = 0, int retryCount = 0, DelayOptions delayOptions = null, bool rethrow = false, bool trace = true)
        {
            var stopwatch = Stopwatch.StartNew();
            Exception lastException = null;
            for (var attempt = 0; ; attempt++)
            {
                try
                {
                    var result = await toRetry();
                    if (!EqualityComparer<T>.Default.Equals(result, default(T)))
                    {
                        return result;
                    }
                    // A default result clears any earlier exception, so rethrow fires only when
                    // the final attempt itself threw.
                    lastException = null;
                }
                catch (Exception e)
                {
                    lastException = e;
                    if (trace)
                    {
                        e.Trace();
                    }
                }

                // The limits are checked after each attempt. With retryCount 2 the attempts are
                // numbered 0, 1 and 2, so there are at most three calls. With zero for both limits
                // the loop runs until a non-default result.
                if ((retryCount > 0 && attempt >= retryCount) || (timeout > 0 && stopwatch.ElapsedMilliseconds >= timeout))
                {
                    break;
                }

                // The delay is looked up by the zero-based number of the attempt just finished,
                // using DelayOptions.None when no options are given. Only a positive value causes
                // a wait.
                var delay = (delayOptions ?? DelayOptions.None).GetDelay(attempt);
                if (delay > 0)
                {
                    await Task.Delay(delay);
                }
            }

            if (rethrow && lastException != null)
            {
                // throw with the captured variable resets the exception's stack trace to this
                // line.
                throw lastException;
            }
            return default(T);
        }
    }
}
