using System;
using AutomationActivities.Tests.Designers;
using UiPath.Shared.Contracts;
using UiPath.Studio.Activities.Api;
using UiPath.Studio.Analyzer.Models;
using UiPath.UIAutomationNext.Activities.Rules.ProjectSettings;
using UiPath.UIAutomationNext.Enums;
using Xunit;

namespace AutomationActivities.Tests.UIAutomationNext
{
    /// <summary>
    /// The tests in this collection do not run in parallel with each other, since they all set and
    /// reset the static PropertySettings.ContractRetriever.
    /// </summary>
    [Collection("Project settings of the host")]
    public class AuditLogLevelRuleTests : IDisposable
    {
        /// <summary>
        /// A null level leaves the setting absent, because TryGetValue then answers false. Any key
        /// other than the audit level is also reported absent.
        /// </summary>
        private static void ProjectAuditLevel(AuditLogLevel? level)
        {
            var settings = new HostApi<UiPath.Studio.Activities.Api.Settings.IActivitiesSettingsService>()
                .With("TryGetValue", args =>
                {
                    if (level == null || (string)args[0] != UiPath.UIAutomationNext.PropertySettings.Property.AuditLogLevel.Key)
                    {
                        return false;
                    }

                    args[1] = level.Value;
                    return true;
                });
            var api = new HostApi<IWorkflowDesignApi>()
                .With("HasFeature", args => (string)args[0] == PropertySettings.SettingsFeatureKey)
                .With("get_Settings", settings.Object).Object;
            PropertySettings.ContractRetriever = feature => new DesignerContract(api, feature);
        }

        public void Dispose() => PropertySettings.ContractRetriever = null;

        [Fact]
        public void AProjectWhoseAuditLevelDiffersFromTheRulesLevelIsReportedAndOneThatMatchesIsNot()
        {
            var rule = AuditLogLevelRule.Get();
            rule.Parameters["logLevel"].Value = nameof(AuditLogLevel.Verbose);

            ProjectAuditLevel(AuditLogLevel.Information);
            Assert.True(rule.Inspect(null, rule).HasErrors);

            ProjectAuditLevel(AuditLogLevel.Verbose);
            Assert.False(rule.Inspect(null, rule).HasErrors);

            // When the project has no audit level at all, the rule reports nothing.
            ProjectAuditLevel(null);
            Assert.False(rule.Inspect(null, rule).HasErrors);
        }
    }
}
