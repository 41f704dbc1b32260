// Stand-in for Microsoft.JSInterop.IJSObjectReference (the browser-side script object that the
// web designer host hands in; the served package does not load on net48): its calls by name.
using System;
using System.Threading.Tasks;

namespace Microsoft.JSInterop
{
    public interface IJSObjectReference : IAsyncDisposable
    {
        /// <summary>
        /// Calls the script object's function of that name with the arguments, and reads its result.
        /// </summary>
        ValueTask<TValue> InvokeAsync<TValue>(string identifier, object[] args);
    }
}
