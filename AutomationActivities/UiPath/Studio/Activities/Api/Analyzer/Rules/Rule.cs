using System;
using System.Diagnostics;
using UiPath.Api.Attributes;

namespace UiPath.Studio.Activities.Api.Analyzer.Rules;

/// <summary>
/// Represents a context that stores rule information.
/// </summary>
public abstract class Rule : AnalyzerInspector
{
    /// <summary>
    /// Initializes a new instance of the <see cref="Rule" /> class.
    /// Can use defaults later on.
    /// </summary>
    /// <param name="ruleName">Name of the rule.</param>
    /// <param name="ruleId">The unique identifier of the rule.</param>
    public Rule(string ruleName, string ruleId)
    {
        // The name is checked before the id, so when both are null the exception names ruleName.
        // Metadata checks them in the opposite order.
        Name = ruleName ?? throw new ArgumentNullException(nameof(ruleName));
        // ErrorLevel and DefaultErrorLevel are not set here and start at default(TraceLevel),
        // which is Off, until assigned.
        Id = ruleId ?? throw new ArgumentNullException(nameof(ruleId));
    }

    /// <summary>
    /// Gets or sets the rule error level raised in the analyzer settings.
    /// </summary>
    public TraceLevel ErrorLevel { get; set; }

    /// <summary>
    /// Gets or sets the default error level of rules from the rule document. In the case of custom rules, it represents the designer input value.
    /// </summary>
    [FeatureRequirement("WorkflowAnalyzerV2")]
    public TraceLevel DefaultErrorLevel { get; set; }

    /// <summary>
    /// Gets or sets the localized recommendation message for a violated rule.
    /// </summary>
    public string RecommendationMessage { get; set; }
}
