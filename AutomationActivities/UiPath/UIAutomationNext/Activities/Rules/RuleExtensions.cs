using System.Linq;
using UiPath.Studio.Activities.Api.Analyzer.Rules;
using UiPath.Studio.Analyzer.Models;

namespace UiPath.UIAutomationNext.Activities.Rules;

/// <summary>
/// Turns what a workflow analyzer rule found into the rule's result.
/// </summary>
internal static class RuleExtensions
{
    private const string DocumentationLinkFormat = "https://docs.example/activities/docs/{0}";

    /// <summary>
    /// Points the rule at its page of the documentation, named after its id.
    /// </summary>
    public static Rule<T> WithDocumentationLink<T>(Rule<T> rule) where T : IInspectionObject
    {
        rule.DocumentationLink = string.Format(DocumentationLinkFormat, rule.Id.ToLowerInvariant());
        return rule;
    }

    public static string GetDocumentationLink(this Rule rule) => rule.DocumentationLink;

    /// <summary>
    /// Adds a parameter that the user can set for the rule, holding the default value until then.
    /// </summary>
    public static Rule<T> WithParameter<T>(this Rule<T> rule, string key, string displayName, string defaultValue = null) where T : IInspectionObject
    {
        rule.Parameters[key] = new Parameter { Key = key, LocalizedDisplayName = displayName, DefaultValue = defaultValue, Value = defaultValue };
        return rule;
    }

    /// <summary>
    /// No result when nothing was found; else the found messages as errors of the rule's level,
    /// with its recommendation and documentation.
    /// </summary>
    public static InspectionResult GetResult(this Rule rule, InspectionResult result)
    {
        if (result?.Messages?.Any() != true)
        {
            return InspectionResult.Empty;
        }

        result.HasErrors = true;
        result.ErrorLevel = rule.ErrorLevel;
        result.RecommendationMessage ??= rule.RecommendationMessage;
        result.DocumentationLink ??= rule.DocumentationLink;
        return result;
    }

    public static InspectionResult GetResult(this InspectionResult result, Rule rule) => rule.GetResult(result);

    /// <summary>
    /// The message of a rule's error format, naming the activity it is about.
    /// </summary>
    public static string FormatErrorMessage(this IActivityModel activity, string format) => string.Format(format, activity.DisplayName);
}
