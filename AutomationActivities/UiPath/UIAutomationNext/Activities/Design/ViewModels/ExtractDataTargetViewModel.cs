using UiPath.Shared.Activities.Design.Contracts;
using UiPath.Shared.Activities.Services.Interfaces;
using UiPath.UIAutomationNext.Activities.Design.Extensions;
using UiPath.UIAutomationNext.Activities.Design.Services.Contracts;
using UiPath.UIAutomationNext.Contracts;

namespace UiPath.UIAutomationNext.Activities.Design.ViewModels
{
    /// <summary>
    /// The target preview of an extraction activity: its table, and beside it the next link and the
    /// extraction metadata the activity keeps, which its object library container saves and
    /// restores with the table.
    /// </summary>
    internal class ExtractDataTargetViewModel : TargetPreviewViewModel
    {
        public ExtractDataTargetViewModel(IServiceResolver resolver)
            : base(resolver)
        {
            ObjectContainerViewModel = new ExtractDataObjectContainerViewModel(this,
                resolver.Get<IWindowService>(),
                resolver.Get<IDispatcherService>(),
                resolver.Get<IObjectRepositoryService>(),
                resolver.Get<IAttachedDataService>(),
                resolver.Get<ITargetingMethodsService>(),
                resolver.Get<ISyncObjectsService>());
        }

        public TargetAnchorable NextLink => ModelItem?.Properties[nameof(NExtractDataBase.NextLink)]?.ComputedValue as TargetAnchorable;

        public string ExtractMetadata => ModelItem.GetInArgumentValue(nameof(NExtractDataBase.ExtractMetadata));

        public void SetNextLink(ITargetAnchorable nextLink)
        {
            ModelItem?.Properties[nameof(NExtractDataBase.NextLink)]?.SetValue(nextLink);
        }
    }
}
