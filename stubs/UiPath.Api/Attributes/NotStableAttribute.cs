// Stand-in for the design host's API attribute that marks a member whose surface is not stable yet.
namespace UiPath.Api.Attributes
{
    [AttributeUsage(AttributeTargets.All)]
    public sealed class NotStableAttribute : Attribute
    {
    }
}
