/*
 * Groups the selection, validation, application-naming and feature services a descriptor provider
 * exposes, on top of the descriptor, highlight-configuration and logging contracts it inherits.
 */
using UiPath.Shared.Recorder.Design.Contracts;
using UiPath.Shared.Recorder.Design.ViewModels.Contracts;
using UiPath.UIAutomationNext.Contracts;
using UiPath.UIAutomationNext.Recorder.Contracts;

namespace UiPath.UIAutomationNext.Activities.Design.Recorder.Contracts
{
    internal interface IDescriptorProviderCore : IDescriptorProvider, IHighlightOptionsConfiguration, IDescriptorLogger
    {
        IDriverSelectionProvider SelectionProvider { get; }
        IDriverSelectionValidationService ValidationService { get; }
        IApplicationNameProvider ApplicationNameProvider { get; }
        /// <summary>
        /// Validation and IsValidationEnabled are both settable, so the validator and its on/off
        /// switch can change independently.
        /// </summary>
        ISelectionValidation Validation { get; set; }
        IFeaturesService FeaturesService { get; }

        bool IsValidationEnabled { get; set; }
    }
}
