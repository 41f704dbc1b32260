using System;
using System.Activities.Presentation.Model;
using System.Activities.Presentation.Services;
using System.Linq;
using UiPath.UIAutomationNext.Activities.Design.Services.Contracts;

namespace UiPath.UIAutomationNext.Activities.Design.Services;

/// <summary>
/// A card pasted beside its source carries the source's scope guid: the pasted card gets a new
/// one, and the activities inside it that were attached to the old guid follow it.
/// </summary>
internal class CopyPasteRepairService : ICopyPasteRepairService
{
    private const string ScopeGuidPropertyName = "ScopeGuid";

    public void EnsureUniqueAppCardScopeGuid(ModelItem modelItem)
    {
        var scopeGuid = modelItem?.Properties[ScopeGuidPropertyName]?.ComputedValue as string;
        var modelService = modelItem?.GetEditingContext()?.Services.GetService<ModelService>();
        if (string.IsNullOrEmpty(scopeGuid) || modelService?.Root is null)
        {
            return;
        }

        var isShared = modelService.Find(modelService.Root, modelItem.ItemType)
            .Any(card => card != modelItem && card.Properties[ScopeGuidPropertyName]?.ComputedValue as string == scopeGuid);
        if (!isShared)
        {
            return;
        }

        var newScopeGuid = Guid.NewGuid().ToString();
        modelItem.Properties[ScopeGuidPropertyName].SetValue(newScopeGuid);

        foreach (var child in modelService.Find(modelItem, typeof(ITargetBase)))
        {
            if (child.GetCurrentValue() is not ITargetBase target)
            {
                continue;
            }

            var scopeIdentifier = child.Properties[target.GetScopeIdentityByKey(null).ScopeIdentifierPropertyName];
            if (scopeIdentifier?.ComputedValue as string == scopeGuid)
            {
                scopeIdentifier.SetValue(newScopeGuid);
            }
        }
    }
}
