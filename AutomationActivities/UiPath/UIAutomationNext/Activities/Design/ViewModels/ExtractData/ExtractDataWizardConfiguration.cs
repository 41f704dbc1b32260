using System.Activities.Presentation.Model;
using UiPath.UIAutomationNext.Activities.Design.Contracts;
using UiPath.UIAutomationNext.Activities.Design.Extensions;
using UiPath.UIAutomationNext.Models.ExtractData;

namespace UiPath.UIAutomationNext.Activities.Design.ViewModels.ExtractData;

/// <summary>
/// The extraction activity the wizard is opened for, the card it acts in and what the wizard
/// starts from.
/// </summary>
internal class ExtractDataWizardConfiguration
{
    public ModelItem ModelItem { get; private set; }

    public IUIAutomationScopeDesignInfo Scope { get; private set; }

    public ExtractDataWizardData Data { get; } = new ExtractDataWizardData();

    /// <summary>
    /// Reads the activity's limit; its table, next link, metadata and settings only when the
    /// extraction is edited, since a new indication starts from none.
    /// </summary>
    public static ExtractDataWizardConfiguration From(ModelItem modelItem, IUIAutomationScopeDesignInfo scope, bool isEdit, ExtractionContent extractionContent)
    {
        var configuration = new ExtractDataWizardConfiguration { ModelItem = modelItem, Scope = scope };
        var data = configuration.Data;
        data.IsEdit = isEdit;
        data.ExtractionContent = extractionContent;
        data.LimitType = modelItem.Properties[nameof(NExtractDataBase.LimitExtractionTo)]?.ComputedValue as LimitType? ?? LimitType.None;
        data.MaxResults = modelItem.GetInArgumentValue<int>(nameof(NExtractDataBase.MaximumResults)) ?? 0;
        if (isEdit)
        {
            data.TableTarget = modelItem.Properties[nameof(NExtractDataBase.Target)]?.ComputedValue as ITargetAnchorable;
            data.NextLinkTarget = modelItem.Properties[nameof(NExtractDataBase.NextLink)]?.ComputedValue as ITargetAnchorable;
            data.EditMetadata = modelItem.GetInArgumentValue(nameof(NExtractDataBase.ExtractMetadata));
            data.EditSettings = modelItem.GetInArgumentValue(nameof(NExtractDataBase.ExtractDataSettings));
        }

        return configuration;
    }
}
