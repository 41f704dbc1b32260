using System.Threading.Tasks;

namespace System.Threading
{
    /// <remarks>
    /// This type only exists so that asynchronous cancellation compiles on target frameworks that
    /// lack it.
    /// </remarks>
    internal static class CancellationTokenSourceExtensions
    {
        /// <summary>
        /// Requests cancellation without running the token's callbacks on the caller's thread.
        /// </summary>
        public static Task CancelAsync(this CancellationTokenSource source)
        {
            return Task.Run(source.Cancel);
        }
    }
}
