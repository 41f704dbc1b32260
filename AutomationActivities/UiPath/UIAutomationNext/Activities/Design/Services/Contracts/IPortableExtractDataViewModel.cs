/*
 * Extends the portable target preview view model with one event, SelectionChanged, for
 * extract-data views.
 */
using UiPath.UIAutomationNext.Activities.Design.PlatformWeb.Services.Contracts;
using UiPath.UIAutomationNext.Activities.Design.ViewModels.Contracts;

namespace UiPath.UIAutomationNext.Activities.Design.Services.Contracts;

internal interface IPortableExtractDataViewModel : IPortableTargetPreviewViewModel
{
    event EventHandler SelectionChanged;
}
