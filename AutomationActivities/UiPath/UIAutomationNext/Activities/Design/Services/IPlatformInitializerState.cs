/*
 * Holds one read-write flag recording whether services have been registered.
 */
using System.Activities.DesignViewModels;
using UiPath.UIAutomationNext.Contracts;

namespace UiPath.UIAutomationNext.Activities.Design.Services
{
    internal interface IPlatformInitializerState
    {
        bool Registered { get; set; }
    }
}
