// Stand-in for Microsoft.JSInterop.DotNetObjectReference: creates the handle through which script
// calls back into an object.
namespace Microsoft.JSInterop
{
    public static class DotNetObjectReference
    {
        public static DotNetObjectReference<TValue> Create<TValue>(TValue value) where TValue : class => new DotNetObjectReference<TValue>(value);
    }
}
