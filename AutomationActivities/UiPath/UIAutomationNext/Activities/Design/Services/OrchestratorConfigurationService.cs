using System;
using System.Collections.Generic;
using UiPath.Activities.Api.Base;
using UiPath.Studio.Activities.Api.OnlineServices;

namespace UiPath.UIAutomationNext.Activities.Design.Services;

/// <summary>
/// The Orchestrator configuration of a portable design host, which hands the designers only an
/// access provider: the tenant, organization and robot type are not known to it, there are no
/// extended settings, and the configuration does not change while the designers run.
/// </summary>
internal class OrchestratorConfigurationService : IOrchestratorConfiguration
{
    public OrchestratorConfigurationService(IAccessProvider accessProvider)
    {
        AccessProvider = accessProvider;
    }

    /// <summary>The host's access to Orchestrator, for the services that call it.</summary>
    public IAccessProvider AccessProvider { get; }

    public string TenantId => null;

    public string OrganizationId => null;

    public string RobotType => null;

    public IReadOnlyDictionary<string, string> ExtendedSettings { get; } = new Dictionary<string, string>();

    /// <summary>
    /// Nothing changes, so the observer is never called; disposing the registration does nothing.
    /// </summary>
    public IDisposable RegisterConfigurationChangedObserver(OrchestratorConfigurationChangedObserver observer) => new NoRegistration();

    private sealed class NoRegistration : IDisposable
    {
        public void Dispose()
        {
        }
    }
}
