using System;
using System.Collections.Generic;
using System.Diagnostics;
using UiPath.UIAutomationNext.Extensions;

namespace UiPath.UIAutomationNext
{
    /// <summary>
    /// Calls the delegate until it returns a non-default value, then returns that value. Exceptions
    /// are traced and count as failed attempts.
    /// </summary>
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
            Stopwatch stopwatch = null;
            
            // A timeout of zero or less means no stopwatch, so only the attempt count can end the
            // loop.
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

                    // A default result counts as failure. For value types this means 0 or false
                    // can never be returned as success.
                    if (!EqualityComparer<T>.Default.Equals(result, default(T)))
                    {
                        return result;
                    }
                }
                catch (Exception e)
                {
                    e.Trace();
                }

                // With numberOfTimes 1 the delegate runs twice before the loop breaks, since the
                // first run is not counted. With zero or less and no timeout, the loop never ends
                // until a non-default result.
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
    }
}
