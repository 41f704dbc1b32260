using UiPath.UIAutomationNext.Activities.Design.PlatformWeb.Communication.Commands.DTOs;
using UiPath.UIAutomationNext.Enums;
using UiPath.UIAutomationNext.API.Models;
using UiPath.UIAutomationNext.Activities.Design.ViewModels.VariableAwareEditor.Events;

namespace UiPath.UIAutomationNext.Activities.Design.PlatformWeb.Services.Contracts
{
    /// <summary>
    /// Contract for the target view models that have more details exposed in the selection helper
    /// </summary>
    internal interface IWebTargetViewModel
    {
        string Identifier { get; }

        /// <summary>
        /// This is settable, unlike Identifier, which is read-only.
        /// </summary>
        bool IsExpanded { get; set; }

        /// <summary>
        /// Each call names the search step whose matches to show, while HideMatches takes no step.
        /// </summary>
        void ShowMatches(TargetSearchSteps step);

        void HideMatches();

        /// <summary>
        /// Performs a update on the current target from a dto
        /// </summary>
        /// <param name="e">The component to update the target with</param>
        void Update(TargetDto e);

        void Delete();

        void NotifyVariableAdded(VariableAddedEventArgs variableAddedEventArgs);
    }
}
