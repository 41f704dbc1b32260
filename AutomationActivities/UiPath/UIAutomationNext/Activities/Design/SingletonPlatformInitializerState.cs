/*
 * Holds process-wide once-only state for platform initialization. Both the semaphore and the flag
 * are static, so every instance shares one lock and one registered flag.
 */
using System.Threading;
using System.Threading.Tasks;

namespace UiPath.UIAutomationNext.Activities.Design
{
    internal class SingletonPlatformInitializerState : IPlatformInitializerState
    {
        private static readonly SemaphoreSlim s_semaphore = new SemaphoreSlim(1, 1);
        private static long s_registered = 0;

        public bool Registered()
        {
            // Sets the flag from 0 to 1 and returns whether it was already 1, so the first call
            // returns false and every later call returns true.
            return Interlocked.CompareExchange(ref s_registered, 1, 0) == 1;
        }

        public Task Lock()
        {
            return s_semaphore.WaitAsync();
        }

        public void Unlock()
        {
            s_semaphore.Release();
        }
    }
}
