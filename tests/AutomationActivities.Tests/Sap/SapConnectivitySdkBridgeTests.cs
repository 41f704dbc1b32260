using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading.Tasks;
using AutomationActivities.Tests.AutomationCore;
using UiPath.Activities.Api.Base;
using UiPath.Activities.Contracts;
using UiPath.Robot.Activities.Api;
using UiPath.SAP;
using UiPath.UIAutomationNext.Activities.Services;
using UiPath.UIAutomationNext.Activities.Services.Contracts;
using Xunit;

namespace AutomationActivities.Tests.Sap
{
    public class SapConnectivitySdkBridgeTests
    {
        private class RunTimeApi : ISapIntegrationApiRunTime
        {
            public string OrganizationId { get; set; }
            public string TenantKey { get; set; }
            public Guid JobId { get; set; }
            public string ProcessName { get; set; }
            public string ProjectId { get; set; }
            public string ProcessKey { get; set; }
            public string JobInitiatedBy { get; set; }
            public string SapLogEndpointUrl { get; set; }
            public Task<string> GetSapLogAccessToken(bool isRefreshToken) => Task.FromResult(isRefreshToken ? "renewed" : "first");
        }

        /// <summary>The robot's executor runtime, with its side of the SAP integration when it is on.</summary>
        private class Executor : IExecutorRuntime
        {
            public IAccessProvider AccessProvider => null;
            public IRunningJobInformation RunningJobInformation => null;
            public IActivitiesSettingsReader Settings => null;
            public IProfilingCollector ProfilingCollector => null;
            public ISapIntegrationApiRunTime SapIntegration { get; set; }
            public bool HasFeature(string featureName) => false;
            public void LogMessage(LogMessage message) { }
        }

        /// <summary>
        /// The SAP integration as the activity monitor's start sets it from the executor runtime.
        /// </summary>
        [Fact]
        public void ForwardedSapLogsReachTheEndpointWithTheJobHeaderAndARenewedTokenAfterUnauthorizedWhileTheRobotHasSapIntegrationOn()
        {
            var probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            var port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            var url = $"http://localhost:{port}/sap-logs/";
            var org = Guid.NewGuid();
            var tenant = Guid.NewGuid();
            var job = Guid.NewGuid();
            var api = new RunTimeApi
            {
                OrganizationId = org.ToString(), TenantKey = tenant.ToString(), JobId = job, ProcessName = "Invoices",
                ProjectId = "project", ProcessKey = "key", JobInitiatedBy = "Orchestrator.Job", SapLogEndpointUrl = url,
            };
            var uiSystem = new DriverStart().System;

            using (var listener = new HttpListener())
            {
                listener.Prefixes.Add(url);
                listener.Start();

                var sapIntegration = RuntimeServiceResolver.Get<ISAPIntegrationService>();
                sapIntegration.SetIntegrationRuntime(new Executor { SapIntegration = api });
                Assert.True(sapIntegration.IsEnabled);
                Assert.NotNull(uiSystem.SapSdk);
                SapConnectivitySdkBridge.GetIndirectAccessInstance().ForwardSapSdkLogs(new[] { "RFC_READ_TABLE" });

                var requests = new List<(string Authorization, string OrgId, string Body)>();
                foreach (var status in new[] { HttpStatusCode.Unauthorized, HttpStatusCode.OK })
                {
                    var context = listener.GetContextAsync();
                    Assert.True(context.Wait(20000));
                    using (var reader = new StreamReader(context.Result.Request.InputStream))
                        requests.Add((context.Result.Request.Headers["Authorization"], context.Result.Request.Headers["X-Org-Id"], reader.ReadToEnd()));
                    context.Result.Response.StatusCode = (int)status;
                    context.Result.Response.Close();
                }

                Assert.Equal(new[] { "Bearer first", "Bearer renewed" }, requests.ConvertAll(r => r.Authorization));
                Assert.Equal(org.ToString(), requests[0].OrgId);
                Assert.Equal($"{org};{tenant};{job};Invoices;project;key;ATTENDED;RFC_READ_TABLE\n", requests[1].Body);

                sapIntegration.SetIntegrationRuntime(new Executor());
                Assert.False(sapIntegration.IsEnabled);
                Assert.Null(uiSystem.SapSdk);
            }
        }

        [Fact]
        public void RunModeFollowsWhoStartedTheJobAndInvalidIdsBecomeEmpty()
        {
            string RunMode(string initiatedBy) =>
                new SapConnectivitySdkLogHeader(new RunTimeApi { JobInitiatedBy = initiatedBy }).CurrentRunMode.ToString();

            Assert.Equal("LOCAL", RunMode("studio x"));
            Assert.Equal("ATTENDED", RunMode("ORCHESTRATOR"));
            Assert.Equal("UNATTENDED", RunMode("Robot"));
            Assert.Equal("UNATTENDED", RunMode(null));
            Assert.Equal(Guid.Empty, new SapConnectivitySdkLogHeader(new RunTimeApi { OrganizationId = "not a guid" }).OrgID);
        }
    }
}
