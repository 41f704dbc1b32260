using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using UiPath.Shared.ObjectLibrary;
using UiPath.Studio.Activities.Api;
using UiPath.Studio.Activities.Api.Policies;
using UiPath.UIAutomationNext.Activities.Design.Services;
using UiPath.UIAutomationNext.Activities.Design.Services.Contracts;
using Xunit;

namespace AutomationActivities.Tests.Designers
{
    /// <summary>
    /// xUnit runs the tests of one collection one after another. These tests change static host
    /// settings, such as ContractRetriever, that others read.
    /// </summary>
    [Collection("Project settings of the host")]
    public class DesignerServicesTests
    {
        private class LibraryObjectReference : IObjectReference
        {
            public string Reference { get; set; }

            public string ContentHash { get; set; }

            public IObjectReference ShallowCopy() => (IObjectReference)MemberwiseClone();
        }

        [Fact]
        public void ADroppedElementIsKnownAsDroppedAndHandsOverItsScreenOnce()
        {
            var drop = new ObjectRepositoryDropService(null, null);
            var element = new LibraryObjectReference { Reference = "element-1" };
            var screen = new LibraryObjectReference { Reference = "screen-1" };

            drop.Register(element);
            drop.RegisterParent(element.Reference, screen);

            // A new reference object with the same Reference counts as dropped, so the match is by
            // Reference, not by instance.
            Assert.True(drop.IsDragAndDrop(new LibraryObjectReference { Reference = "element-1" }));
            Assert.False(drop.IsDragAndDrop(screen));
            // With remove false the parent stays registered. The default call removes it, so a
            // second call gives null.
            Assert.Same(screen, drop.GetParent("element-1", remove: false));
            Assert.Same(screen, drop.GetParent("element-1"));
            Assert.Null(drop.GetParent("element-1"));
        }

        [Fact]
        public void ChangedProjectSettingsReachTheMonitorOnlyWhileTheHostReportsThem()
        {
            var project = new ProjectService();
            var monitor = new ProjectSettingsMonitor(project);
            var updates = 0;
            monitor.Updated += (_, _) => updates++;
            Action<UiPath.Studio.Activities.Api.Settings.SettingsValueChangedArgs> report = null;
            var settings = new HostApi<UiPath.Studio.Activities.Api.Settings.IActivitiesSettingsService>()
                .With("RegisterValueChangedObserver", args =>
                {
                    var observer = (UiPath.Studio.Activities.Api.Settings.SettingsObserver)args[0];
                    // The monitor watches at least one timeout setting.
                    Assert.Contains(observer.Keys, k => k.EndsWith("Timeout"));
                    report = observer.ValueChanged;
                    // Any disposable serves as the handle the registration returns.
                    return new System.IO.MemoryStream();
                });

            // Without SettingsV5 the monitor does not start.
            project.Initialize(new HostApi<IWorkflowDesignApi>().With("HasFeature", _ => false).Object);
            Assert.False(monitor.IsRunning);

            // A second Initialize with SettingsV5 registers the observer and starts the monitor.
            project.Initialize(new HostApi<IWorkflowDesignApi>()
                .With("HasFeature", args => (string)args[0] == "SettingsV5")
                .With("get_Settings", settings.Object).Object);
            // The change reaches the monitor through the observer registered by the second
            // Initialize, giving one update.
            report(new UiPath.Studio.Activities.Api.Settings.SettingsValueChangedArgs());

            Assert.True(monitor.IsRunning);
            Assert.Equal(1, updates);
        }

        [Theory]
        [InlineData("false", false)]
        [InlineData("true", true)]
        [InlineData("not a switch", true)]
        public async Task APolicyTurnsTeachActivitiesOffOnlyWhenItSaysFalse(string policyValue, bool expected)
        {
            string asked = null;
            var policies = new HostApi<IPoliciesService>().With("GetPolicyValueAsync", args =>
            {
                asked = (string)args[0];
                return Task.FromResult(policyValue);
            });
            var governance = new StudioGovernanceService(null);

            // The policy service is used only because the host reports PoliciesServicev1.
            governance.Initialize(new HostApi<IWorkflowDesignApi>()
                .With("HasFeature", args => (string)args[0] == "PoliciesServicev1")
                .With("get_PoliciesService", policies.Object).Object);

            // Only the text "false" turns the feature off; unreadable text leaves it on.
            Assert.Equal(expected, await governance.IsAutopilotEnabledAsync());
            Assert.Equal(StudioGovernanceService.AllowTeachActivitiesPolicy, asked);
        }

        [Fact]
        public void AnExpressionIsSplitIntoTheHostsTokensOrKeptWholeWithoutThem()
        {
            var tokenizer = new ExpressionTokenizerService();
            // Without a host the whole expression is one token.
            Assert.Equal(new[] { "\"Foo\" + x" }, tokenizer.Tokenize("\"Foo\" + x").Select(t => t.Text));

            var expressions = new HostApi<UiPath.Studio.Activities.Api.Expressions.IExpressionService>()
                .With("GetIdentifierAndLiteralList", args => new[]
                {
                    new UiPath.Studio.Activities.Api.Expressions.Token { StringRepresentation = "\"Foo\"", TokenType = "LiteralUsage" },
                    new UiPath.Studio.Activities.Api.Expressions.Token { StringRepresentation = "x", TokenType = "IdentifierReference" },
                });
            tokenizer.Initialize(new HostApi<IWorkflowDesignApi>()
                .With("HasFeature", _ => true)
                .With("get_ExpressionService", expressions.Object).Object);

            var tokens = tokenizer.Tokenize("\"Foo\" + x").ToList();
            Assert.Equal(new[] { "\"Foo\"", "x" }, tokens.Select(t => t.Text));
            Assert.Equal("IdentifierReference", tokens[1].Type);
            // An empty expression gives no tokens even with a host.
            Assert.Empty(tokenizer.Tokenize(string.Empty));
        }
    
        [Fact]
        public void TheProjectsSettingsAreReadFromStudioWithTheSettingsDefaultWhereStudioHasNone()
        {
            var stored = new Dictionary<string, object>();
            var settings = new HostApi<UiPath.Studio.Activities.Api.Settings.IActivitiesSettingsService>().With("TryGetValue", args =>
            {
                var found = stored.TryGetValue((string)args[0], out var value);
                // The setting is handed back through the out argument, which the fake writes into
                // args[1].
                args[1] = value;
                return found;
            });
            var api = new HostApi<IWorkflowDesignApi>()
                .With("HasFeature", args => (string)args[0] == UiPath.Shared.Contracts.PropertySettings.SettingsFeatureKey)
                .With("get_Settings", settings.Object);
            // ContractRetriever is static. It is pointed at the fake host for this test and
            // restored in finally.
            var retriever = UiPath.Shared.Contracts.PropertySettings.ContractRetriever;
            UiPath.Shared.Contracts.PropertySettings.ContractRetriever = feature => new UiPath.Shared.Contracts.DesignerContract(api.Object, feature);
            try
            {
                var project = new ProjectSettingsService();
                // With nothing stored, screenshot capture falls back to its default, which is on.
                Assert.True(project.IsScreenshotCaptureEnabled());

                stored["UiPath.UiAutomation.Activities.Generic.CaptureScreenshots"] = false;
                stored["UiPath.UiAutomation.Activities.Design.VerifyActivities"] = true;

                Assert.False(project.IsScreenshotCaptureEnabled());
                Assert.True(project.IsEnabled("UiPath.UiAutomation.Activities.Design.VerifyActivities"));
                // A setting Studio does not hold falls back to its default, here off.
                Assert.False(project.IsEnabled("UiPath.UiAutomation.Activities.Design.VerifyTypedText"));
            }
            finally
            {
                UiPath.Shared.Contracts.PropertySettings.ContractRetriever = retriever;
            }
        }
    
        [Fact]
        public async Task AnExtensionIsInstalledAndCheckedThroughStudioByItsInstallCommand()
        {
            var installed = new List<string>();
            var installer = new HostApi<IExtensionsInstallerService>()
                .With("InstallExtension", args =>
                {
                    installed.Add((string)args[0]);
                    return null;
                })
                .With("GetExtensionStatus", args => Task.FromResult(new ExtensionStatusData { ExtensionName = (string)args[0], IsInstalled = (string)args[0] == "Chrome" }));
            var features = new HashSet<string> { "InstallExtensionsV1" };
            var api = new HostApi<IWorkflowDesignApi>()
                .With("HasFeature", args => features.Contains((string)args[0]))
                .With("get_ExtensionsInstallerService", installer.Object);
            var service = new ExtensionInstallerService(null, null, null, null);
            service.Initialize(api.Object);

            // EdgeChromium is sent to Studio under the name "Edge".
            service.InstallExtension(UiPath.UIAutomationNext.Enums.ExtensionType.EdgeChromium);
            // The host lacks GetExtensionStatusV1, so the status is unknown and comes back as
            // null.
            var unknown = await service.IsExtensionInstalled(UiPath.UIAutomationNext.Enums.ExtensionType.Chrome);
            // HasFeature is asked again on each call, so adding the feature after Initialize takes
            // effect.
            features.Add("GetExtensionStatusV1");

            Assert.Equal(new[] { "Edge" }, installed);
            Assert.Null(unknown);
            Assert.True(await service.IsExtensionInstalled(UiPath.UIAutomationNext.Enums.ExtensionType.Chrome));
            // The fake reports only Chrome as installed.
            Assert.False(await service.IsExtensionInstalled(UiPath.UIAutomationNext.Enums.ExtensionType.Firefox));
        }
    }
}
