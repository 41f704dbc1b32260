/*
 * Contract for a web-view selection window view model that adds a communication channel to the
 * shared base contract.
 */
using System.Threading.Tasks;

using UiPath.Shared.Recorder.Design.ViewModels.Contracts;
using UiPath.UIAutomationNext.Activities.Design.Contracts;
using UiPath.UIAutomationNext.Contracts;

namespace UiPath.UIAutomationNext.Activities.Design.Recorder.ViewModels.Contracts;

internal interface IWebViewSelectionWindowViewModel : 
    IHasCommunicationChannel, 
    IBaseWebViewSelectionWindowViewModel
{
    /// <summary>
    /// Asynchronously ensures the control is initialized, using the given variables provider.
    /// </summary>
    Task EnsureControlInitializedAsync(IVariablesProvider variablesProvider);
}
