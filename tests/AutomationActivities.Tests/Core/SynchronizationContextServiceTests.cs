using System;
using System.Threading;
using UiPath.UIAutomationNext.Services;
using Xunit;

namespace AutomationActivities.Tests.Core
{
    public class SynchronizationContextServiceTests
    {
        /// <summary>
        /// A context whose thread is a new one for each piece of work sent to it.
        /// </summary>
        private class ThreadContext : SynchronizationContext
        {
            public override void Send(SendOrPostCallback d, object state)
            {
                // An exception on this thread does not pass through Join. The caller at the end of
                // the test gets it only if the service carries it back itself.
                var thread = new Thread(() => d(state));
                thread.Start();
                thread.Join();
            }
        }

        [Fact]
        public void WorkRunsInTheContextTakenAtInitializationAndItsErrorsReachTheCaller()
        {
            var service = new SynchronizationContextService();
            var previous = SynchronizationContext.Current;
            // The context is current only during Initialize and is then restored. The later Invoke
            // calls therefore prove that the context captured at initialization is the one used.
            SynchronizationContext.SetSynchronizationContext(new ThreadContext());
            try
            {
                service.Initialize();
            }
            finally
            {
                SynchronizationContext.SetSynchronizationContext(previous);
            }

            var caller = Thread.CurrentThread.ManagedThreadId;
            // A different thread id shows that the work ran through ThreadContext and not inline.
            Assert.NotEqual(caller, service.Invoke(() => Thread.CurrentThread.ManagedThreadId));
            Assert.Throws<InvalidOperationException>(() => service.Invoke(() => throw new InvalidOperationException()));
        }
    }
}
