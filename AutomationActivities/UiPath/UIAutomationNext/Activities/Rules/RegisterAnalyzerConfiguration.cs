/*
 * Registers the UI automation workflow analyzer rules, and optionally one metadata entry, with
 * Studio's analyzer configuration service. The public Initialize calls RulesHelper.Initialize
 * before the service overload, and that overload reads RulesHelper.ExpressionService and
 * ProjectSettingsService to decide whether to add two of its rules. The "WorkflowAnalyzerV3"
 * feature makes AddRule wrap each rule with a documentation link. The applications tracking
 * metadata is added only when "WorkflowAnalyzerV17" is present.
 */
using UiPath.Studio.Activities.Api;
using UiPath.Studio.Activities.Api.Analyzer;
using UiPath.Studio.Activities.Api.Analyzer.Rules;
using UiPath.Studio.Analyzer.Models;
using UiPath.UIAutomationNext.Activities.Rules.ProjectAnatomy;
using UiPath.UIAutomationNext.Activities.Rules.ProjectSettings;
using UiPath.UIAutomationNext.Activities.Rules.Security;

namespace UiPath.UIAutomationNext.Activities.Rules;

internal static class RegisterAnalyzerConfiguration
{
    public static void Initialize(IWorkflowDesignApi workflowDesignApi)
    {
        if (workflowDesignApi is null)
        {
            return;
        }

        // This must run first, because the overload below checks RulesHelper services to decide
        // whether to register some rules.
        RulesHelper.Initialize(workflowDesignApi);
        Initialize(workflowDesignApi.WorkflowAnalyzerConfigService, workflowDesignApi.HasFeature("WorkflowAnalyzerV3"));

        if (workflowDesignApi.HasFeature("WorkflowAnalyzerV17"))
        {
            AddMetadata(workflowDesignApi.WorkflowAnalyzerConfigService, ApplicationsTracking.ApplicationsTrackingRule.Get());
        }
    }

    /// <summary>
    /// This overload can be called directly with just a service, in which case isV3 defaults to
    /// false and rules are registered unwrapped; a null service registers nothing.
    /// </summary>
    internal static void Initialize(IAnalyzerConfigurationService workflowAnalyzerConfigService, bool isV3 = false)
    {
        if (workflowAnalyzerConfigService is null)
        {
            return;
        }

        AddRule(workflowAnalyzerConfigService, isV3, DesignBestPractices.ExcelAutomationMisuseRule.Get());
        AddRule(workflowAnalyzerConfigService, isV3, DesignBestPractices.ForbiddenVariablesUsageInSelectors.Get());

        // The type-into misuse rule is registered only when an expression service is available.
        if (RulesHelper.ExpressionService is not null)
        {
            AddRule(workflowAnalyzerConfigService, isV3, DesignBestPractices.TypeIntoMisuseRule.Get());
        }

        AddRule(workflowAnalyzerConfigService, isV3, PerformanceAndReusability.HardcodedDelaysRule.Get());
        AddRule(workflowAnalyzerConfigService, isV3, ContinueOnErrorTrueRule.Get());
        AddRule(workflowAnalyzerConfigService, isV3, PullOpenBrowserUrlRule.Get());
        AddRule(workflowAnalyzerConfigService, isV3, Reliability.LargeIdxInSelectorsRule.Get());
        AddRule(workflowAnalyzerConfigService, isV3, SelectorEmailDataRule.Get());
        AddRule(workflowAnalyzerConfigService, isV3, WhitelistBlacklistAppsUrlsRule.Get());
        AddRule(workflowAnalyzerConfigService, isV3, Usage.NonAllowedAttributesRule.Get());

        // The audit log level rule is registered only when a project settings service is
        // available.
        if (RulesHelper.ProjectSettingsService is not null)
        {
            AddRule(workflowAnalyzerConfigService, isV3, AuditLogLevelRule.Get());
        }
    }

    /// <summary>
    /// A null rule is skipped silently, so a rule factory returning null simply leaves that rule
    /// out.
    /// </summary>
    internal static void AddRule<T>(IAnalyzerConfigurationService service, bool isV3, Rule<T> rule) where T: IInspectionObject
    {
        if (rule is null)
        {
            return;
        }

        service.AddRule(isV3 ? RuleExtensions.WithDocumentationLink(rule) : rule);
    }

    /// <summary>
    /// Unlike AddRule, this also tolerates a null service.
    /// </summary>
    internal static void AddMetadata<T>(IAnalyzerConfigurationService service, Metadata<T> rule) where T : IInspectionObject
    {
        if (rule is null || service is null)
        {
            return;
        }

        service.AddMetadata(rule);
    }
}
