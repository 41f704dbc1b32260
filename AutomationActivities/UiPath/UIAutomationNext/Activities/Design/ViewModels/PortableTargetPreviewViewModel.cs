/*
 * Builds selection requests for a target and applies selection responses back to the view model.
 * GetSelectionRequest packs the target, its app and the provider's variables and arguments into a
 * SelectionRequest. UpdateTargetFromSelection converts the response's target DTO and passes it to
 * UpdateTarget. UpdateVariables pushes any returned variables into the provider and saves them.
 */
using System.Linq;
using UiPath.Shared.Recorder.Main.Contracts;
using UiPath.UIAutomationNext.Activities.Design.CommonConverters;
using UiPath.UIAutomationNext.Activities.Design.Services.Contracts;
using UiPath.UIAutomationNext.API.Models;
using UiPath.UIAutomationNext.Contracts;
using UiPath.UIAutomationNext.Enums;
using UiPath.UIAutomationNext.Models;
using UiPath.UIAutomationNext.Activities.Design.ViewModels.Contracts;
using System.Collections.Generic;

namespace UiPath.UIAutomationNext.Activities.Design.ViewModels
{
    internal class PortableTargetPreviewViewModel : BaseTargetPreviewViewModel, IPortableTargetPreviewViewModel
    {
        public PortableTargetPreviewViewModel(IServiceResolver serviceResolver)
            : base(serviceResolver)
        {
            SettingsService = serviceResolver.Get<IProjectSettingsService>();
            ObjectRepositoryDropService = serviceResolver.Get<IObjectRepositoryDropService>();
        }

        protected IProjectSettingsService SettingsService { get; }
        
        /// <summary>
        /// Starts false and only this class or derived types can change it.
        /// </summary>
        public bool WasOffline { get; protected set; } = false;

        protected SelectionRequest GetSelectionRequest(ITargetApp targetApp, ITargetAnchorable target, IVariablesProvider variablesProvider)
        {
            // With a null provider GetVariableDTOs returns null, so the request is sent with
            // Variables set to null.
            var variables = GetVariableDTOs(variablesProvider)?.ToArray();

            return new SelectionRequest
            {
                Target = TargetConverters.ToTargetDto(target as TargetAnchorable, ArgumentStringViewService),
                TargetApp = TargetConverters.ToTargetAppDto(targetApp),
                IsPointOffsetSupported = IsPointOffsetSupported(),
                Variables = variables,
                ActivityType = GetActivityType(),
                HasUnifiedSelector = HasUnifiedSelector(target),
            };
        }

        protected void UpdateTargetFromSelection(SelectionResponse result)
        {
            var selectedTarget = TargetConverters.FromTargetDto(result.TargetAnchorable, ArgumentStringViewService);
            UpdateTarget(selectedTarget);
        }

        protected static void UpdateVariables(SelectionResponse result, IVariablesProvider variablesProvider)
        {
            UpdateVariables(result.Variables, variablesProvider);
        }

        protected static void UpdateVariables(IReadOnlyCollection<VariableDto> variables, IVariablesProvider variablesProvider)
        {
            // A response without variables leaves the provider untouched and saves nothing.
            if (variables is null)
                return;

            variablesProvider?.AddOrUpdate(VariablesConverter.FromDto(variables));
            variablesProvider?.SaveChanges(true);
        }

        protected IEnumerable<VariableDto> GetVariableDTOs(IVariablesProvider variablesProvider)
        {
            // Union merges variables and arguments and drops items that compare equal. A null
            // provider short-circuits the whole chain to null.
            return variablesProvider?.Variables.Union(variablesProvider?.Arguments)?.ToDto();
        }
    }
}
