using UiPath.Api.Attributes;

namespace UiPath.Studio.Activities.Api.Analyzer.Rules;

/// <summary>
/// Represents a parameter and its value.
/// </summary>
public class Parameter : IParameter
{
    /// <summary>
    /// Gets or sets the key of the parameter.
    /// </summary>
    /// <remarks>
    /// This will be serialized to/from the translations file (e.g. RuleParameter_LengthName).
    /// </remarks>
    public string Key { get; set; }

    /// <summary>
    /// Gets or sets the display name of the parameter, used for the custom rule configuration in the Analyze panel.
    /// </summary>
    /// <remarks>
    /// This will be present in the design AnalyzerConfiguration file and the used for rule configuration.
    /// It will be used in the localized strings file as translated value.
    /// </remarks>
    public string LocalizedDisplayName { get; set; }

    /// <summary>
    /// Gets or sets the value of the parameter.
    /// </summary>
    /// <remarks>
    /// This will only be serialized to the analyzer config in the design AnalyzerConfiguration file.
    /// Never part of any translations.
    /// That is why we have this as a string type and we require string parsing capabilities in the validate method.
    /// </remarks>
    public string Value { get; set; }

    /// <summary>
    /// Gets or sets the constraint regex for the parameter.
    /// </summary>
    /// <remarks>
    /// This will be used to validate the value of the parameter through a Regex match method.
    /// The regex will be configurable as a translated value in the rule configuration panel and the translated file.
    /// This will not be persisted.
    /// In case translated value is empty, we will use this value.
    /// </remarks>
    [FeatureRequirement("WorkflowAnalyzerV2")]
    public string ConstraintRegex { get; set; }

    /// <summary>
    /// Gets or sets the default value.
    /// </summary>
    [FeatureRequirement("WorkflowAnalyzerV2")]
    public string DefaultValue { get; set; }
}
