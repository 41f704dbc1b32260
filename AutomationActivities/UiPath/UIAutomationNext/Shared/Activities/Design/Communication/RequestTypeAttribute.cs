namespace UiPath.UIAutomationNext.Shared.Activities.Design.Communication;

/// <summary>
/// The message name of a request, as the shared messages name it; it is the platform-web
/// attribute, so <see cref="UiPath.UIAutomationNext.Activities.Design.PlatformWeb.RequestTypeCache"/> reads both.
/// </summary>
[AttributeUsage(AttributeTargets.Class | AttributeTargets.Struct, Inherited = false)]
internal sealed class RequestTypeAttribute : UiPath.UIAutomationNext.Activities.Design.PlatformWeb.Communication.Attributes.RequestTypeAttribute
{
    public RequestTypeAttribute(string type) : base(type)
    {
    }
}
