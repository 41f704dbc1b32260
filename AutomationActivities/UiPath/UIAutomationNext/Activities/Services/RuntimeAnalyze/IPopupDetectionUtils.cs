/*
 * Helpers for popup detection: locating the target or its application on screen, getting a Uia
 * popup node from the target app, testing whether a popup covers a region, and collecting popup
 * data.
 */
using System.Drawing;
using UiPath.UIAutomationNext.Activities.Services.RuntimeAnalyze.Contracts;
using UiPath.UIAutomationNext.Activities.Services.RuntimeAnalyze.Models;
using UiPath.UIAutomationNext.Contracts;

namespace UiPath.UIAutomationNext.Activities.Services.RuntimeAnalyze
{
    internal interface IPopupDetectionUtils
    {
        Task<Rectangle?> GetTargetOrAppPosition(ActivityRuntimeTargetContext runtimeData, CancellationToken token);
        Task<Rectangle?> GetTargetPosition(ActivityRuntimeTargetContext runtimeData, CancellationToken token);
        /// <summary>
        /// The region is nullable, matching the results of the position lookups above.
        /// </summary>
        Task<bool> PopupCoversTargetRegion(Rectangle? targetRegion, IUiNodeX popupNode);
        Task<IUiNodeX?> GetUiaPopup(IUiNodeX targetApp, CancellationToken token);

        /// <summary>
        /// Takes an optional window handle alongside the popup node and the collection settings;
        /// the resulting detection is nullable.
        /// </summary>
        Task<PopupDetection?> CollectAndCheckPopup(
            ActivityRuntimeTargetContext runtimeData,
            IUiNodeX popupNode,
            nint? popupHwnd,
            CollectDataSettings settings,
            CancellationToken token);
    }
}
