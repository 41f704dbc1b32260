/*
 * Extends the portable component factory for the web platform with creators for a selection view
 * model, highlight options and an offset point view model. The selection view model is built from
 * a set of highlight view models together with a highlight options view model. The options that
 * CreateHighlightOptions returns have the type that CreateSelection takes.
 */
using System.Collections.Generic;
using UiPath.Shared.Activities.Design.ViewModels.Contracts;
using UiPath.Shared.Recorder.Contracts;
using UiPath.Shared.Recorder.Design.ViewModels.Contracts;
using UiPath.UIAutomationNext.Activities.Design.PlatformWeb.ViewModels;
using UiPath.UIAutomationNext.Activities.Design.Recorder.Contracts;
using UiPath.UIAutomationNext.Activities.Design.Recorder.ViewModels.Contracts;
using UiPath.UIAutomationNext.Activities.Design.Services.Contracts;
using UiPath.UIAutomationNext.Activities.Design.ViewModels.VariableAwareEditor;
using UiPath.UIAutomationNext.Contracts;
using UiPath.UIAutomationNext.Enums;
using UiPath.Shared.Recorder.Main.Contracts;
using UiPath.Shared.Recorder.Design.Contracts;

namespace UiPath.UIAutomationNext.Activities.Design.PlatformWeb.Services.Contracts;

internal interface IWebComponentFactory : IPortableComponentFactory, IService
{
    /// <summary>
    /// Creates an <see cref="IWebSelectionViewModel"/> with with highlight
    /// </summary>
    /// <param name="highlights"></param>
    /// <param name="highlightOptions"></param>
    /// <returns></returns>
    IWebSelectionViewModel CreateSelection(IEnumerable<IHighlightBaseViewModel> highlights, IWebHighlightOptionsViewModel highlightOptions);

    /// <summary>
    /// Creates the <see cref="IWebHighlightOptionsViewModel"/>
    /// </summary>
    IWebHighlightOptionsViewModel CreateHighlightOptions();
    /// <summary>
    /// Returns the web offset point view model, which adds an OffsetPointUpdated event to the
    /// shared offset point contract.
    /// </summary>
    IWebOffsetPointViewModel CreateOffsetPoint();
}
