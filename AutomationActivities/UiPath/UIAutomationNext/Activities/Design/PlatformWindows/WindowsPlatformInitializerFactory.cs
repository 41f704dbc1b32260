/*
 * Creates the Windows platform initializer only for the Studio design environment.
 */
using UiPath.UIAutomationNext.Activities.Design.Services.Contracts;
using UiPath.UIAutomationNext.Contracts;

namespace UiPath.UIAutomationNext.Activities.Design.PlatformWindows;

internal class WindowsPlatformInitializerFactory : IPlatformInitializerFactory
{
    public IPlatformInitializer Create(DesignEnvironment designEnvironment, IServiceRegister register = null,
        IServiceResolver resolver = null, IPlatformInitializerState state = null)
    {
        // Any other environment yields null, so callers must treat a missing initializer as
        // normal; the optional arguments pass through unchecked, even when null.
        if (designEnvironment != DesignEnvironment.Studio)
        {
            return null;
        }
        
        return new WindowsPlatformInitializer(register, resolver, state);
    }
}
