using System.Threading.Tasks;
using UiPath.Shared.Recorder.Design.Contracts;
using UiPath.UIAutomationNext.Activities.Design.Recorder.Contracts;
using UiPath.UIAutomationNext.Activities.Design.Recorder.Enums;
using UiPath.UIAutomationNext.Activities.Design.Recorder.Extensions;
using UiPath.UIAutomationNext.Contracts;
using UiPath.UIAutomationNext.Enums;

namespace UiPath.UIAutomationNext.Activities.Design.Recorder
{
    internal static class DescriptorProviderValidationExtensions
    {
        /// <summary>
        /// Whether a picked element can be used, from the result of its pick: found elements are
        /// valid (those that need computer vision only as an activity's target), a canceled pick is
        /// canceled, a browser without its extension needs the extension, anything else is invalid.
        /// With validation off every element is valid. When notifyUser is set, a failure's message
        /// is shown. The extension is left to the selection service, which installs it once the
        /// selection has closed: the provider keeps what its validation service tells of the
        /// element as the selection's validation.
        /// </summary>
        public static async Task<ValidateResultType> ValidateElementAsync(this IDescriptorProviderCore provider, IDriverDescriptorElement element,
            IProgressCallback callback, SelectionActivityType activityType = SelectionActivityType.None, bool notifyUser = false)
        {
            if (!provider.IsValidationEnabled)
            {
                return ValidateResultType.Valid;
            }

            switch (element.SelectionResult)
            {
                case SelectionResultCode.Success:
                case SelectionResultCode.NodeFound:
                case SelectionResultCode.ComputerVisionCallRequired when activityType != SelectionActivityType.None:
                    return ValidateResultType.Valid;
                case SelectionResultCode.Canceled:
                    return ValidateResultType.Canceled;
            }

            if (notifyUser && callback != null)
            {
                await callback.ShowErrorAsync(element.SelectionResult.GetElementRendering().Message);
            }

            if (element.SelectionResult != SelectionResultCode.BrowserError)
            {
                return ValidateResultType.Invalid;
            }

            var status = provider.ValidationService == null ? null : await provider.ValidationService.ValidateAsync(element.NodeX);
            provider.Validation = new SelectionValidation
            {
                ExtensionToInstall = status?.ExtensionToInstall ?? ExtensionType.None,
                Metadata = status?.Metadata,
            };
            return ValidateResultType.ExtensionRequired;
        }
    }
}
