/*
 * Tags a class or struct with the message type string that RequestTypeCache reads by reflection.
 */
namespace UiPath.UIAutomationNext.Activities.Design.PlatformWeb.Communication.Attributes;

[AttributeUsageAttribute(AttributeTargets.Class | AttributeTargets.Struct, Inherited = false)]
internal class RequestTypeAttribute : Attribute
{
    public RequestTypeAttribute(string type)
    {
        Type = type;
    }

    public string Type { get; }
}
