using System.Collections.Generic;
using UiPath.Semantic.Activities;
using UiPath.UIAutomationNext.Activities.Design.ActivityFactory;
using UiPath.UIAutomationNext.Activities.Design.Contracts;
using UiPath.UIAutomationNext.Activities.Design.Models;
using UiPath.UIAutomationNext.Activities.Design.ViewModels.Activities;

namespace UiPath.UIAutomationNext.Activities.Design.Configuration
{
    internal static class ActivityRegistry
    {
        /// <summary>
        /// The newer activities whose properties a view model shows, and those that a factory
        /// creates. Iterator method: new metadata objects are built on every enumeration.
        /// </summary>
        public static IEnumerable<IActivityMetadata> GetActivities()
        {
            yield return new ActivityMetadata<NApplicationCard>()
                .WithViewModel<ApplicationCardViewModel>();

            yield return new ActivityMetadata<NClosePopup>()
                .WithViewModel<ViewModels.ClosePopupViewModel>();

            yield return new ActivityMetadata<NFillForm>()
                .WithViewModel<FillFormViewModel>();

            yield return new ActivityMetadata<NSetValue>()
                .WithViewModel<SetValueViewModel>();

            yield return new ActivityMetadata<NUITask>()
                .WithViewModel<UITaskViewModel>()
                .WithFactory<NUITaskFactory>();

            // The view model of the generic activity is closed on the activity's type argument.
            yield return new ActivityMetadata()
                .WithActivity(typeof(NExtractFormDataGeneric<>))
                .WithViewModel(typeof(ExtractFormDataViewModel<>));

            yield return new ActivityMetadata<NGetAttribute>()
                .WithFactory<NGetAttributeFactory>();
        }
    }
}
