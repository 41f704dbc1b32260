/*
 * Exposes one repair step that makes a ModelItem's app-card scope GUID unique.
 */
using System.Activities.Presentation.Model;

namespace UiPath.UIAutomationNext.Activities.Design.Services.Contracts
{
    internal interface ICopyPasteRepairService
    {
        void EnsureUniqueAppCardScopeGuid(ModelItem modelItem);
    }
}
