// Stand-in for Microsoft.JSInterop.JSObjectReferenceExtensions: a call whose result is not read.
using System.Threading.Tasks;

namespace Microsoft.JSInterop
{
    public static class JSObjectReferenceExtensions
    {
        public static async ValueTask InvokeVoidAsync(this IJSObjectReference jsObjectReference, string identifier, params object[] args)
        {
            await jsObjectReference.InvokeAsync<object>(identifier, args);
        }
    }
}
