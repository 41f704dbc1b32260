/*
 * Hands out loading scopes. Each scope is disposable, so the caller owns its lifetime.
 */
namespace UiPath.UIAutomationNext.Activities.Design.Services.Contracts
{
    internal interface ILoadingService : IService
    {
        ILoadingScope CreateScope();
    }
}
