/*
 * Runtime governance validator that applies the same allow and deny list logic while activities
 * execute. Initialize must run first: it stores the rule and, only for an enabled rule, builds the
 * list definition and reads an optional custom message parameter. ValidateAsync accepts two kinds
 * of data. Activity data with a resolved UI node is checked through the node's URL and application
 * attributes, plus a go-to-URL target. Target application data is checked through its URL, file
 * path, selector app names and browser executable.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

using UiPath.Activities.RuntimeGovernance;
using UiPath.UIAutomationNext.Activities.Extensions;
using UiPath.UIAutomationNext.Contracts;
using UiPath.UIAutomationNext.Contracts.ActivityActions;
using UiPath.UIAutomationNext.Extensions;
using UiPath.UIAutomationNext.Models;
using UiPath.UIAutomationNext.Properties;
using UiPath.UIAutomationNext.Rules;
using UiPath.UIAutomationNext.Rules.Models;

namespace UiPath.UIAutomationNext.Activities.Rules.Security
{
    internal class WhitelistBlacklistAppsUrlsRuntimeRuleValidator : IRuntimeRuleValidator
    {
        /// <summary>
        /// Key of the optional parameter whose value can replace the default error template.
        /// </summary>
        internal const string CustomMessageKey = "CustomMessage";
        private readonly IDriverService _driverService;
        /// <summary>
        /// Stays null until Initialize receives an enabled rule; IsEnabled guards every use of it.
        /// </summary>
        private WhitelistBlacklistAppsUrlsRuleDefinition _ruleDefinition;
        private IRuleParameter _customMessageParameter;

        public WhitelistBlacklistAppsUrlsRuntimeRuleValidator(IDriverService driverService)
        {
            _driverService = driverService;
        }

        public IRule Rule { get; private set; }

        public string RuleId => "RT-UIA-001";

        /// <summary>
        /// False before initialization, for a disabled rule, or when no list is configured, which
        /// makes ValidateAsync return an empty sequence.
        /// </summary>
        public bool IsEnabled => _ruleDefinition?.HasFilters ?? false;

        public void Initialize(IRule rule)
        {
            Rule = rule;

            // Covers both a null rule and a disabled one, leaving the definition unset so that the
            // validator stays inactive.
            if (Rule?.IsEnabled != true)
            {
                return;
            }

            _ruleDefinition = new WhitelistBlacklistAppsUrlsRuleDefinition(key => Rule.GetParameter(key, true)?.Value);
            // Read once here and used later by GetValidationMessage to decide which message
            // template to use.
            _customMessageParameter = Rule.GetParameter(CustomMessageKey, false);
        }

        public Task<IEnumerable<RuleValidationMessage>> ValidateAsync(IActivityGovernanceData governanceData, CancellationToken token)
        {
            if (!IsEnabled)
            {
                return Task.FromResult(Enumerable.Empty<RuleValidationMessage>());
            }

            // Activity data without a resolved node skips the node-based checks and is tried as
            // target application data instead.
            if (governanceData is IActivityData activityData && activityData.NodeX is not null)
            {
                // The iterators are lazy, so the checks actually run when the caller enumerates
                // the completed task's result.
                return Task.FromResult(ValidateActivityData(activityData));
            }

            if (governanceData is ITargetAppGovernanceData targetAppData)
            {
                return Task.FromResult(ValidateTargetAppData(targetAppData));
            }

            return Task.FromResult(Enumerable.Empty<RuleValidationMessage>());
        }

        private IEnumerable<RuleValidationMessage> ValidateTargetAppData(ITargetAppGovernanceData targetApp)
        {
            if (!_ruleDefinition.IsValidUrl(targetApp.Url))
            {
                yield return GetValidationMessage(targetApp.Url, isUrl: true);
            }

            if (!_ruleDefinition.IsValidApplication(targetApp.FilePath))
            {
                yield return GetValidationMessage(targetApp.FilePath);
            }

            foreach (var selectorApp in RulesSelectorHelper.GetAppNames(targetApp.Selector))
            {
                if (!_ruleDefinition.IsValidApplication(selectorApp))
                {
                    yield return GetValidationMessage(selectorApp);
                }
            }

            // A browser type of None is skipped, and so is a browser with no known executable
            // name; otherwise the executable is checked as an application.
            if (targetApp.BrowserType != Enums.NBrowserType.None)
            {
                var exeName = targetApp.BrowserType.GetExeName();
                if (exeName is not null && !_ruleDefinition.IsValidApplication(exeName))
                {
                    yield return GetValidationMessage(exeName);
                }
            }
        }

        private IEnumerable<RuleValidationMessage> ValidateActivityData(IActivityData activityData)
        {
            // Node attributes are read through the driver only for the list kinds that have
            // filters configured.
            if (_ruleDefinition.HasUrlFilters)
            {
                foreach (var url in GetUrls(activityData))
                {
                    if (!_ruleDefinition.IsValidUrl(url))
                    {
                        yield return GetValidationMessage(url, isUrl: true);
                    }
                }
            }

            if (_ruleDefinition.HasAppFilters)
            {
                var application = _driverService.GetAttribute<string>(activityData.NodeX, UiNodeAttribute.Application);
                if (!_ruleDefinition.IsValidApplication(application))
                {
                    yield return GetValidationMessage(application);
                }
            }
        }

        private IEnumerable<string> GetUrls(IActivityData activityData)
        {
            // The URL of the UI node is always yielded first; for go-to-URL activities, the
            // requested URL follows, so both values can produce messages.
            yield return _driverService.GetAttribute<string>(activityData.NodeX, UiNodeAttribute.Url);

            if (activityData is IGoToUrlData gotoUrl)
            {
                yield return gotoUrl.Url;
            }
        }

        private RuleValidationMessage GetValidationMessage(string data, bool isUrl = false)
        {
            var message = isUrl ? UiPath_UIAutomationNext.UX_SEC_010_ErrorFormat_Url : UiPath_UIAutomationNext.UX_SEC_010_ErrorFormat_App;

            // A custom message replaces the default template only when the parameter exists and
            // UseDefault is false; a null custom value becomes an empty template.
            if (_customMessageParameter?.UseDefault == false)
            {
                message = _customMessageParameter.Value ?? string.Empty;
            }

            // The value is wrapped in single quotes, so notepad.exe appears as 'notepad.exe'; the
            // recommendation text is always the default one.
            return new RuleValidationMessage(string.Format(message, $"'{data}'"), UiPath_UIAutomationNext.UX_SEC_010_Recommendation);
        }
    }
}
