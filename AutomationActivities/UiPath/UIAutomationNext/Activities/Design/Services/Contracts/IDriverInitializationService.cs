/*
 * Declares a bool-returning initialization and a separate step that applies project settings.
 */
namespace UiPath.UIAutomationNext.Activities.Design.Services.Contracts
{
    internal interface IDriverInitializationService
    {
        bool Initialize();
        void ApplyProjectSettings();
    }
}
