using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using UiPath.Shared.Recorder.Main;
using Xunit;

namespace AutomationActivities.Tests.Recorder
{
    public class DataConsumerTests
    {
        [Fact]
        public async Task OfTheValuesThatArriveDuringARunOnlyTheLatestIsConsumedNext()
        {
            var consumed = new List<int>();
            // RunContinuationsAsynchronously keeps SetResult from running the awaiting code inline
            // on the caller's thread.
            var firstRunStarted = new TaskCompletionSource<bool>(TaskCreationOptions.RunContinuationsAsynchronously);
            var releaseFirstRun = new TaskCompletionSource<bool>(TaskCreationOptions.RunContinuationsAsynchronously);
            var secondRunDone = new TaskCompletionSource<bool>(TaskCreationOptions.RunContinuationsAsynchronously);
            using var consumer = new ThrottledDataConsumer<int>();
            consumer.ConsumerTask = async (value, token) =>
            {
                consumed.Add(value);
                if (consumed.Count == 1)
                {
                    firstRunStarted.SetResult(true);
                    await releaseFirstRun.Task;
                }
                else
                {
                    // TrySetResult tolerates a third run, which then shows up in consumed rather
                    // than throwing here.
                    secondRunDone.TrySetResult(true);
                }
            };

            consumer.Process(1);
            // A bounded wait makes a stalled consumer fail the test instead of hanging it.
            Assert.True(await Task.WhenAny(firstRunStarted.Task, Task.Delay(5000)) == firstRunStarted.Task);
            // 2 and 3 arrive while the first run is still blocked, and 3 replaces 2.
            consumer.Process(2);
            consumer.Process(3);
            releaseFirstRun.SetResult(true);
            Assert.True(await Task.WhenAny(secondRunDone.Task, Task.Delay(5000)) == secondRunDone.Task);

            Assert.Equal(new[] { 1, 3 }, consumed);
        }
    }
}
