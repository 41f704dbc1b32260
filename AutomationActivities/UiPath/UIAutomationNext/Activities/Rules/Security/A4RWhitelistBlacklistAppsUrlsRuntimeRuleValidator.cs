/*
 * Checks at run time that the URLs and applications an activity works with pass an allow/deny
 * rule, and returns a validation message for each one that fails. Initialize must run first: it
 * keeps the rule and, when the rule is enabled, builds a WhitelistBlacklistAppsUrlsRuleDefinition
 * that reads parameters through the key mapping, plus an optional custom message. ValidateAsync
 * checks IA4RGovernanceData first. It falls back to IActivityData checks against driver node
 * attributes only when the first set produced no messages. All checks run synchronously and are
 * returned as completed tasks.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using UiPath.Activities.RuntimeGovernance;
using UiPath.UIAutomationNext.Activities.Extensions;
using UiPath.UIAutomationNext.Contracts;
using UiPath.UIAutomationNext.Contracts.ActivityActions;
using UiPath.UIAutomationNext.Enums;
using UiPath.UIAutomationNext.Extensions;
using UiPath.UIAutomationNext.Models;
using UiPath.UIAutomationNext.Properties;
using UiPath.UIAutomationNext.Rules;
using static UiPath.UIAutomationNext.Properties.UiPath_UIAutomationNext;

namespace UiPath.UIAutomationNext.Activities.Rules.Security
{
    internal class A4RWhitelistBlacklistAppsUrlsRuntimeRuleValidator : IRuntimeRuleValidator
    {
        internal const string CustomMessageKey = "ruleCustomMessage";

        private readonly IDriverService _driverService;
        /// <summary>
        /// Null until Initialize sees an enabled rule. The validation methods dereference it
        /// without checks and rely on the IsEnabled guard in ValidateAsync.
        /// </summary>
        private WhitelistBlacklistAppsUrlsRuleDefinition? _ruleDefinition;
        private IRuleParameter? _customMessageParameter;

        internal const string AllowedUrls = "allowedUrls";
        internal const string ForbiddenUrls = "forbiddenUrls";
        internal const string AllowedApps = "allowedApps";
        internal const string ForbiddenApps = "forbiddenApps";

        /// <summary>
        /// Translates the keys the rule definition asks for into rule parameter names. A key not
        /// listed here makes the dictionary indexer throw KeyNotFoundException.
        /// </summary>
        private readonly Dictionary<string, string> _fieldNamesMapping = new()
        {
            ["whitelistUrls"] = AllowedUrls,
            ["blacklistUrls"] = ForbiddenUrls,
            ["whitelistApps"] = AllowedApps,
            ["blacklistApps"] = ForbiddenApps,
        };

        public A4RWhitelistBlacklistAppsUrlsRuntimeRuleValidator(IDriverService driverService)
        {
            _driverService = driverService;
        }

        public IRule? Rule { get; private set; }
        public string RuleId => "HA-UIA-001";
        /// <summary>
        /// False before initialization, when the rule is disabled, and when the definition has no
        /// filters, so an enabled rule with empty lists validates nothing.
        /// </summary>
        public bool IsEnabled => _ruleDefinition?.HasFilters ?? false;

        public void Initialize(IRule? rule)
        {
            Rule = rule;

            if (Rule?.IsEnabled != true)
            {
                return;
            }

            // The lambda reads parameters lazily through the Rule property, so each lookup happens
            // only when the definition asks for it.
            _ruleDefinition = new WhitelistBlacklistAppsUrlsRuleDefinition(
                key => Rule.GetParameter(_fieldNamesMapping[key], true)?.Value);

            _customMessageParameter = Rule.GetParameter(CustomMessageKey, false);
        }

        public Task<IEnumerable<RuleValidationMessage>> ValidateAsync(IActivityGovernanceData governanceData, CancellationToken token)
        {
            if (!IsEnabled)
            {
                return Task.FromResult(Enumerable.Empty<RuleValidationMessage>());
            }

            if (governanceData is IA4RGovernanceData activityData)
            {
                var targetValidationMessages = ValidateTargetApp(activityData);
                // The first non-empty message set is returned as it is. When the data implements
                // both interfaces, the activity-data checks then never run.
                if (!targetValidationMessages.IsNullOrEmpty())
                {
                    return Task.FromResult(targetValidationMessages);
                }
            }

            if (governanceData is IActivityData actionActivityData)
            {
                var validationMessages = ValidateActivityData(actionActivityData);
                if (!validationMessages.IsNullOrEmpty())
                {
                    return Task.FromResult(validationMessages);
                }
            }

            return Task.FromResult(Enumerable.Empty<RuleValidationMessage>());
        }

        /// <summary>
        /// Collects every failing item rather than stopping at the first: the URL, the file path,
        /// each application name found in the selector, then the browser executable. Unlike
        /// ValidateActivityData, these checks are not gated by HasUrlFilters or HasAppFilters, so
        /// the definition's IsValid methods decide alone.
        /// </summary>
        private IEnumerable<RuleValidationMessage> ValidateTargetApp(IA4RGovernanceData activityData)
        {
            if (!_ruleDefinition.IsValidUrl(activityData.Url))
            {
                yield return GetValidationMessage(activityData.Url, true);
            }

            if (!_ruleDefinition.IsValidApplication(activityData.FilePath))
            {
                yield return GetValidationMessage(activityData.FilePath, false);
            }

            var appNames = RulesSelectorHelper.GetAppNames(activityData.Selector);
            foreach (var appName in appNames)
            {
                if (!_ruleDefinition.IsValidApplication(appName))
                {
                    yield return GetValidationMessage(appName, false);
                }
            }

            if (activityData.BrowserType != NBrowserType.None)
            {
                var appName = activityData.BrowserType.GetExeName();
                // GetExeName may give null for a browser type, and then no application check is
                // made.
                if (appName != null && !_ruleDefinition.IsValidApplication(appName))
                {
                    yield return GetValidationMessage(appName, false);
                }
            }
        }

        private IEnumerable<RuleValidationMessage> ValidateActivityData(IActivityData activityData)
        {
            // URL and app checks run only when the definition has filters of that kind, which also
            // avoids querying the driver when there is nothing to check.
            if (_ruleDefinition.HasUrlFilters)
            {
                foreach (var url in GetUrls(activityData))
                {
                    if (!_ruleDefinition.IsValidUrl(url))
                    {
                        yield return GetValidationMessage(url, true);
                    }
                }
            }

            if (_ruleDefinition.HasAppFilters)
            {
                var app = _driverService.GetAttribute<string>(activityData.NodeX, UiNodeAttribute.Application);
                if (!_ruleDefinition.IsValidApplication(app))
                {
                    yield return GetValidationMessage(app, false);
                }
            }
        }

        /// <summary>
        /// Yields the URL attribute of the activity's node, which may be null. For go-to-URL data
        /// it also yields the URL being navigated to, so both pages are checked.
        /// </summary>
        private IEnumerable<string?> GetUrls(IActivityData activityData)
        {
            yield return _driverService.GetAttribute<string?>(activityData.NodeX, UiNodeAttribute.Url);

            // Useful in order to validate new url from visit pages page & click opens new active tab.
            if (activityData is IGoToUrlData goToUrlData)
            {
                yield return goToUrlData.Url;
            }
        }

        /// <summary>
        /// A custom message replaces the resource text only when the parameter says not to use the
        /// default, and a null custom value becomes empty. The item is quoted into placeholder {0},
        /// so data notepad.exe is shown as 'notepad.exe'. The recommendation is always the resource
        /// text.
        /// </summary>
        private RuleValidationMessage GetValidationMessage(string data, bool isUrl)
        {
            var validationMsg = isUrl ? HealingAgent_Governance_Fail_Url : HealingAgent_Governance_Fail_App;
            if (_customMessageParameter?.UseDefault == false)
            {
                validationMsg = _customMessageParameter.Value ?? string.Empty;
            }

            return new RuleValidationMessage(
                string.Format(validationMsg, $"'{data}'"),
                HealingAgent_Governance_Recommendation);
        }
    }
}
