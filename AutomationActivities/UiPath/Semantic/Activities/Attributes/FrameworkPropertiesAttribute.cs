/*
 * Class attribute with three init-only settings: a server configuration patterns key, an extractor
 * features value and an optional framework info type.
 */
using UiPath.Semantic.Activities.Enums;

namespace UiPath.Semantic.Activities.Attributes;

[AttributeUsage(AttributeTargets.Class)]
internal class FrameworkPropertiesAttribute : Attribute
{
    public FrameworkPropertiesAttribute()
    {
    }

    public ServerConfigurationPatternsKey PatternKey { get; init; }
    public DOMExtractorFrameworkFeatures Features { get; init; }
    public Type? FrameworkInfoType { get; init; }
}
