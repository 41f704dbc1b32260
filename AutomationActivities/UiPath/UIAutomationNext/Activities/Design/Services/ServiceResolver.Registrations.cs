using UiPath.UIAutomationNext.Activities.Services;
using UiPath.UIAutomationNext.Contracts;

namespace UiPath.UIAutomationNext.Activities.Design.Services;

internal static partial class ServiceResolver
{
    /// <summary>
    /// The runtime registrations come with the runtime resolver; the designers' own are added on
    /// the same container, so both resolvers hand out the same services.
    /// </summary>
    static partial void RegisterServices(ref IServiceResolver resolver)
    {
        resolver = RuntimeServiceResolver.Instance;
        Configuration.ServiceRegistry.Register(RuntimeServiceResolver.Register);
    }
}
