using UiPath.Api.Attributes;

namespace UiPath.Studio.Activities.Api.Analyzer.Rules;

/// <summary>
/// Contains properties for the translatable value of a workflow rule.
/// </summary>
[FeatureRequirement("WorkflowAnalyzerV17")]
public sealed record UseAplicationResource
{
    /// <summary>
    /// Gets or sets the resource key of the translatable value of the ID of a workflow rule.
    /// <see cref="IsExpression"/> must be set to false and the value must be set to the resource key of one of the built-in strings to access the value from the translation dictionary.
    /// </summary>
    public string Value { get; set; }

    /// <summary>
    /// Gets or sets whether the <see cref="Value"/> resource key is translatable or an Expression.
    /// </summary>
    public bool IsExpression { get; set; }
}
