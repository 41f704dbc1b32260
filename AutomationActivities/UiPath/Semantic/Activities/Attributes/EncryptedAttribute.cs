/*
 * Marker attribute for properties; it carries no data, so only its presence matters.
 */
using UiPath.Semantic.Activities.Enums;

namespace UiPath.Semantic.Activities.Attributes;

[AttributeUsage(AttributeTargets.Property)]
internal class EncryptedAttribute : Attribute
{
    public EncryptedAttribute()
    {
    }
}
