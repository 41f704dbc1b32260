// Stand-in for Microsoft.JSInterop.JSInvokableAttribute: marks a method that script may call.
using System;

namespace Microsoft.JSInterop
{
    [AttributeUsage(AttributeTargets.Method, AllowMultiple = true)]
    public sealed class JSInvokableAttribute : Attribute
    {
    }
}
