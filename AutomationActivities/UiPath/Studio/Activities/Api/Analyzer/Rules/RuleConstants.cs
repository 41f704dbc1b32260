using System;
using UiPath.Api.Attributes;

namespace UiPath.Studio.Activities.Api.Analyzer.Rules;

/// <summary>
/// Constants to identify rule categories.
/// </summary>
[FeatureRequirement("WorkflowAnalyzerV4")]
public static class RuleConstants
{
    /// <summary>
    /// Constant for Development rule category
    /// </summary>
    public const string DevelopmentRuleConstant = nameof(DevelopmentRule);

    /// <summary>
    /// Constant for Business rule category
    /// </summary>
    public const string BusinessRuleConstant = nameof(BusinessRule);

    /// <summary>
    /// Constant for Development rule category
    /// </summary>
    [Obsolete]
    public static readonly string DevelopmentRule = nameof(DevelopmentRule);

    /// <summary>
    /// Constant for Business rule category
    /// </summary>
    [Obsolete]
    public static readonly string BusinessRule = nameof(BusinessRule);

    /// <summary>
    /// Constant for Test Automation rule category
    /// </summary>
    public const string TestAutomationRuleConstant = "TestAutomationRule";
}
