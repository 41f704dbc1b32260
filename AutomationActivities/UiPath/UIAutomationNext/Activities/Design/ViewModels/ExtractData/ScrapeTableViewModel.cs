using UiPath.UIAutomationNext.Contracts;

namespace UiPath.UIAutomationNext.Activities.Design.ViewModels.ExtractData;

/// <summary>
/// The extraction wizard of the design host, over the selection screen it is given.
/// </summary>
internal class ScrapeTableViewModel : BaseScrapeTableViewModel
{
    public ScrapeTableViewModel(ExtractDataWizardData data, BaseDataSelectionProvider selectionProvider, IServiceResolver resolver)
        : base(data, selectionProvider, resolver)
    {
    }
}
