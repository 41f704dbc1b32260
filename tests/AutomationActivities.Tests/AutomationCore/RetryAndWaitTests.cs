using System;
using System.Threading;
using System.Threading.Tasks;
using UiPath.UIAutomationNext;
using UiPath.UIAutomationNext.Utils;
using Xunit;

namespace AutomationActivities.Tests.AutomationCore
{
    public class RetryAndWaitTests
    {
        [Fact]
        public void RetryRunsUntilANonDefaultResultAndCountsThrowsAsFailures()
        {
            var calls = 0;
            // numberOfTimes counts retries after the first run, and a throw counts as a failed run
            // just like a default result. Here the run order is throw, null, "found": three calls,
            // using both retries.
            var found = Retry<string>.Do(() =>
            {
                calls++;
                if (calls == 1) throw new InvalidOperationException("not there yet");
                return calls < 3 ? null : "found";
            }, numberOfTimes: 2);

            Assert.Equal("found", found);
            Assert.Equal(3, calls);
        }

        [Fact]
        public void RetryGivesUpAfterTheFirstRunAndNumberOfTimesRetries()
        {
            var calls = 0;
            // A result that stays default is returned after 1 + numberOfTimes calls, here 2.
            Assert.Equal(0, Retry<int>.Do(() => { calls++; return 0; }, numberOfTimes: 1));
            Assert.Equal(2, calls);
        }

        [Fact]
        public async Task WaitPollsUntilTheConditionHoldsOrTheTimeoutPasses()
        {
            var polls = 0;
            // The condition is polled until it holds, here on the third poll.
            Assert.True(await Wait.For(() => ++polls == 3, 5000, CancellationToken.None));
            Assert.Equal(3, polls);

            // A condition that never holds gives false once the 150 ms timeout passes.
            Assert.False(await Wait.For(() => Task.FromResult(false), 150, CancellationToken.None));
        }

        [Fact]
        public async Task WaitOnACancelledTokenStopsWithFalse()
        {
            using var cancelled = new CancellationTokenSource();
            cancelled.Cancel();
            // A token that is already cancelled gives false instead of throwing.
            Assert.False(await Wait.For(() => false, 5000, cancelled.Token));
        }
    }
}
