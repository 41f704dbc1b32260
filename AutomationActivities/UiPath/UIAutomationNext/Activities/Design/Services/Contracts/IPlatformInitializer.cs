/*
 * Contract that ensures the platform is initialized from the designer's services and
 * asynchronously returns a resolver for later service lookups.
 */
using System.Activities.DesignViewModels;
using System.Threading.Tasks;
using UiPath.UIAutomationNext.Contracts;

namespace UiPath.UIAutomationNext.Activities.Design.Services.Contracts;

internal interface IPlatformInitializer
{
    Task<IServiceResolver> EnsureInitialized(IDesignServices designServices);
}
