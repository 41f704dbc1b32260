/*
 * Adds to the selection helper view model one awaitable step. That step makes sure the helper
 * control is set up for a chosen SelectionScreenType, such as Default or ExtractData, and for a
 * given list of variables.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using UiPath.UIAutomationNext.Activities.Design.PlatformWeb.Communication.Commands;
using UiPath.UIAutomationNext.Activities.Design.Recorder.ViewModels.Contracts;
using UiPath.UIAutomationNext.Activities.Design.ViewModels.VariableAwareEditor;
using UiPath.UIAutomationNext.Enums;
using UiPath.UIAutomationNext.Models;
using UiPath.Shared.Recorder.Design.ViewModels.Contracts;
using UiPath.UIAutomationNext.Contracts;
using UiPath.UIAutomationNext.Recorder.Contracts;

namespace UiPath.UIAutomationNext.Activities.Design.PlatformWeb.ViewModels;

internal interface IWebSelectionHelperViewModel : ISelectionHelperViewModel
{
    Task EnsureHelperControlInitializedAsync(SelectionScreenType helperType, IEnumerable<VariableInfo> variables);
}
