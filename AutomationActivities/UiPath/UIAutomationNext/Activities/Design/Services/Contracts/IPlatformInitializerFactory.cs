/*
 * Factory contract that builds a platform initializer for a design environment. The register,
 * resolver and state arguments are optional and default to null.
 */
using UiPath.UIAutomationNext.Contracts;

namespace UiPath.UIAutomationNext.Activities.Design.Services.Contracts;

internal interface IPlatformInitializerFactory
{
    IPlatformInitializer Create(UiPath.UIAutomationNext.Contracts.DesignEnvironment designEnvironment, IServiceRegister register = null, IServiceResolver resolver = null,
        IPlatformInitializerState state = null);
}
