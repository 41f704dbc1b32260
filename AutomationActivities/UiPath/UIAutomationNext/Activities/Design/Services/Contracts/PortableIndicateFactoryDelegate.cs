/*
 * Declares the signature of a factory that builds an IPortableIndicate from a design environment,
 * a target activity view model and a service resolver.
 */
using UiPath.UIAutomationNext.Activities.Design.ViewModels.Activities.Base;
using UiPath.UIAutomationNext.Contracts;

namespace UiPath.UIAutomationNext.Activities.Design.Services.Contracts
{
    internal delegate IPortableIndicate PortableIndicateFactoryDelegate(
        DesignEnvironment env,
        TargetActivityViewModel viewmodel,
        IServiceResolver resolver);
}
