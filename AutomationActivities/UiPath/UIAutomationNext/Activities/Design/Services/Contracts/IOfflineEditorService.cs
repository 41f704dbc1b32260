/*
 * Synchronously opens the offline editor for a target and its application, and returns the
 * resulting selection data.
 */
using UiPath.Shared.Recorder.Main.Contracts;
using UiPath.UIAutomationNext.Contracts;

namespace UiPath.UIAutomationNext.Activities.Design.Services.Contracts;

internal interface IOfflineEditorService
{
    ISelectionApplicationData OpenOfflineEditor(SelectionActivityType activityType, ITargetApp targetApplication, ITargetAnchorable target, IVariablesProvider variablesProvider);
}
