using Microsoft.JSInterop;

namespace UiPath.UIAutomationNext.Activities.Design.PlatformWeb.ScriptHelpers;

/// <summary>
/// A script-side object held by the designer; with a .NET reference, script can call back into
/// its JSInvokable methods until it is disposed.
/// </summary>
internal class JsObject : IAsyncDisposable
{
    public JsObject(IJSObjectReference reference, bool dotNetReference = false)
    {
        JsObjectReference = reference;
        DotNetReference = dotNetReference ? DotNetObjectReference.Create(this) : null;
    }

    public IJSObjectReference JsObjectReference { get; }

    public DotNetObjectReference<JsObject> DotNetReference { get; }

    public virtual ValueTask DisposeAsync()
    {
        DotNetReference?.Dispose();
        return JsObjectReference.DisposeAsync();
    }
}
