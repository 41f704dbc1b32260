/*
 * Property attribute linking a property to one ServerConfigurationKey, given in the constructor
 * and exposed read-only as Key.
 */
using UiPath.Semantic.Activities.Enums;

namespace UiPath.Semantic.Activities.Attributes;

[AttributeUsage(AttributeTargets.Property)]
internal class ServerConfigAttribute : Attribute
{
    public ServerConfigAttribute(ServerConfigurationKey key)
    {
        Key = key;
    }

    public ServerConfigurationKey Key { get; }
}
