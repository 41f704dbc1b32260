using UiPath.UIAutomationNext.Orchestrator.Rest;

namespace UiPath.UIAutomationNext.Services.UserData;

/// <summary>
/// Opens a user data connection service on one Orchestrator.
/// </summary>
internal interface IUserDataConnectionServiceFactory
{
    IUserDataConnectionService CreateUserDataConnectionService(OrchestratorContext context);
}
