using System.Collections.Generic;
using System.Windows;
using UiPath.Shared.Recorder.Main;
using UiPath.UIAutomationNext.Contracts;
using UiPath.UIAutomationNext.Models;

namespace UiPath.UIAutomationNext.Activities.Design.ViewModels.ExtractData;

/// <summary>
/// What a selection of the extraction wizard starts with: what is picked and how, in which
/// application, the targets shown already picked and the windows kept beside the selection.
/// </summary>
internal class DataSelectionOptions
{
    public SelectionActivityType ActivityType { get; set; }

    public SelectionOptions SelectionOptions { get; set; }

    public ITargetApp Application { get; set; }

    public OCREngineData OCREngine { get; set; }

    public IEnumerable<ITargetAnchorable> Targets { get; set; }

    public IEnumerable<Window> HelperWindows { get; set; }
}
