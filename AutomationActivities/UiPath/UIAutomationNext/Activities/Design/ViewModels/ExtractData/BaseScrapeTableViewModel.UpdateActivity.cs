using UiPath.UIAutomationNext.Activities.Design.Extensions;
using UiPath.UIAutomationNext.API.Models;
using UiPath.UIAutomationNext.Contracts;

namespace UiPath.UIAutomationNext.Activities.Design.ViewModels.ExtractData;

internal partial class BaseScrapeTableViewModel : BaseViewModel
{
    /// <summary>
    /// Writes what the wizard returned into the extraction activity, as one change: the table and
    /// next link, the metadata and column settings the runtime extracts with, the limit; the
    /// interaction mode the selection was made in goes to the card.
    /// </summary>
    public static void UpdateActivity(ExtractDataWizardConfiguration configuration, ExtractDataResponse response, IServiceResolver resolver)
    {
        var modelItem = configuration.ModelItem;
        using var editingScope = modelItem.BeginEdit();
        modelItem.Properties[nameof(NExtractDataBase.Target)].SetValue(response.Target);
        modelItem.Properties[nameof(NExtractDataBase.NextLink)].SetValue(response.NextLink);
        modelItem.SetInArgumentValue(nameof(NExtractDataBase.ExtractMetadata), response.Metadata);
        modelItem.SetInArgumentValue(nameof(NExtractDataBase.ExtractDataSettings), response.TableSettings);
        modelItem.Properties[nameof(NExtractDataBase.LimitExtractionTo)].SetValue(response.LimitType);
        modelItem.SetInArgumentValue(nameof(NExtractDataBase.MaximumResults), response.LimitCount);
        if (response.InteractionMode.HasValue)
        {
            configuration.Scope?.ScopeModelItem?.Properties[nameof(NApplicationCard.InteractionMode)]?.SetValue(response.InteractionMode.Value);
        }

        editingScope.Complete();
    }
}
