using UiPath.Studio.Activities.Api.Analyzer;

namespace UiPath.Studio.Activities.Api;

/// <summary>
/// Provides a configurator for the Worflow Analyzer feature
/// </summary>
public interface IRegisterAnalyzerConfiguration
{
    /// <summary>
    /// Configures the workflow analyzer.
    /// </summary>
    /// <remarks>
    /// An excerpt from an activity module.
    /// </remarks>
    /// <example>
    /// Code sample:
    /// <code>
    /// void IRegisterAnalyzerConfiguration.Initialize(IAnalyzerConfigurationService analyzerConfigurationService)
    /// {
    ///     analyzerConfigurationService.Add(new Rule&lt;Workflow&gt;(
    ///         UseApplicationBrowserRule.DisplayName,
    ///         UseApplicationBrowserRule.RuleId,
    ///         WorkflowInspection.UseApplicationBrowserRuleInspection));
    /// }
    /// </code>
    /// </example>
    /// <param name="workflowAnalyzerConfigService">The service used for configuring the Workflow Analyzer.</param>
    void Initialize(IAnalyzerConfigurationService workflowAnalyzerConfigService);
}
