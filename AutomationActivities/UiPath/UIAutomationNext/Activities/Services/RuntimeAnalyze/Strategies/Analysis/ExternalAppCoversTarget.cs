/*
 * Base template for strategies that look for other applications' windows lying over the automation
 * target. AnalyzeAsync calls BeforeAnalyze and then CanAnalyzeAndInit. That step checks the
 * subclass's CanExecute, rejects remote targets, resolves the target region and stores it with the
 * app card in protected fields. The subclass's DoAnalyzeAsync then reads those fields, so it
 * depends on that step having succeeded in the same call. Results go through FilterDetections,
 * which removes popups whose windows are overlay windows, and an analysis left with no detections
 * becomes null.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using UiPath.UIAutomationNext.Activities.Services.RuntimeAnalyze.Contracts;
using UiPath.UIAutomationNext.Activities.Services.RuntimeAnalyze.Models;
using UiPath.UIAutomationNext.Contracts;
using UiPath.UIAutomationNext.Exceptions;
using UiPath.UIAutomationNext.Logger;
using UiPath.UIAutomationNext.Models;
using UiPath.UIAutomationNext.Properties;

namespace UiPath.UIAutomationNext.Activities.Services.RuntimeAnalyze.Strategies.Analysis;

internal abstract class ExternalAppCoversTarget : IFaultAnalyzer
{
    private readonly IDriverAsyncService _driverAsyncService;
    protected readonly ITaggedLogger Logger;
    protected readonly IPopupDetectionUtils PopupDetectionUtils;
    protected readonly IWin32Service Win32Service;
    protected readonly IRuntimeAnalyzerConfigService ConfigService;

    /// <summary>
    /// Assigned by CanAnalyzeAndInit only when all its checks pass; otherwise they keep whatever a
    /// previous call stored.
    /// </summary>
    protected Rectangle? TargetRegion;
    protected IApplicationCardRuntimeData AppCard;

    /// <summary>
    /// Subclass gate, normally its strategy config flag; false makes AnalyzeAsync return null
    /// before any position lookup.
    /// </summary>
    protected abstract Task<bool> CanExecute();
    protected abstract Task<AnalysisInformation> DoAnalyzeAsync(ActivityRuntimeTargetContext runtimeData,
        CancellationToken token);

    protected ExternalAppCoversTarget(IRuntimeAnalyzerConfigService configService,
        IPopupDetectionUtils popupDetectionUtils,
        ITaggedLogger logger,
        IWin32Service win32Service,
        IDriverAsyncService driverAsyncService)
    {
        ConfigService = configService;
        PopupDetectionUtils = popupDetectionUtils;
        Logger = logger;
        Win32Service = win32Service;
        _driverAsyncService = driverAsyncService;
    }

    public async Task<AnalysisInformation> AnalyzeAsync(ActivityRuntimeTargetContext runtimeData,
        CollectDataSettings settings,
        CancellationToken token)
    {
        BeforeAnalyze(runtimeData);
        // BeforeAnalyze has already run at this point, but on this early return AfterAnalyze does
        // not.
        if (!await CanAnalyzeAndInit(runtimeData, settings, token))
        {
            return null;
        }

        var analysis = await DoAnalyzeAsync(runtimeData, token);
        // Filtering replaces analysis.Detections in place, and tolerates a null analysis or null
        // detection list.
        await FilterDetections(analysis);

        AfterAnalyze(runtimeData);

        // Returns null when the subclass returned null or when filtering left no detections.
        return analysis?.Detections.Count > 0 ? analysis : null;
    }

    private async Task FilterDetections(AnalysisInformation analysis)
    {
        if (analysis?.Detections is null)
        {
            return;
        }

        var filteredDetections = new List<DetectionBase>();
        foreach (var detection in analysis.Detections)
        {
            // Detections that are not AppOverDetection, or whose Popups is null or empty, are kept
            // unchanged.
            if (detection is not AppOverDetection appOver || appOver.Popups is not { Count: > 0 })
            {
                filteredDetections.Add(detection);
                continue;
            }

            // remove overlay detections
            var newEntries = new List<AppOverDetectionPopup>();
            foreach (var popup in appOver.Popups)
            {
                var hWnd =
                    (IntPtr)(await _driverAsyncService.GetAttributeAsync<int>(popup.Node,
                        UiNodeAttribute.WindowHandle));

                // A zero handle skips the overlay check, so popups whose node reports no window
                // handle are kept.
                if (hWnd != IntPtr.Zero && Win32Service.IsOverlayWindow(hWnd))
                {
                    Logger?.Debug?.Write(
                        $"Filtered popup detection '{popup.ProcessPopupName}' as overlay");
                    continue;
                }

                newEntries.Add(popup);
            }

            // The AppOverDetection object is mutated to keep only the remaining popups. If every
            // popup was an overlay, the whole detection is dropped.
            if (newEntries.Count > 0)
            {
                appOver.Popups = newEntries;
                filteredDetections.Add(appOver);
            }
        }

        analysis.Detections = filteredDetections;
    }

    /// <summary>
    /// Returns null when there is no initial exception. Application names are collected from all
    /// AppOverDetection popups, skipping empty ones and duplicates: popups named A, A and B give
    /// "(A, B) ", while no names give an empty string in the message slot.
    /// </summary>
    public UiAutomationException GenerateExceptionFromDetection(IEnumerable<DetectionBase> detectionBase,
        Exception initialException,
        CancellationToken token)
    {
        if (initialException is null)
        {
            return null;
        }

        var appNames = string.Join(", ",
            detectionBase
                .OfType<AppOverDetection>()
                .Where(a => a.Popups is not null)
                .SelectMany(a => a.Popups)
                .Select(p => p.ProcessPopupName)
                .Where(p => !p.IsNullOrEmpty())
                .Distinct());

        // The trailing space lets the name group sit before the rest of the resource text without
        // extra spacing when it is empty.
        appNames = appNames.Length > 0 ? $"({appNames}) " : string.Empty;

        return !IsFindException(initialException.GetType())
            ? new DesktopAppPopupDetectedException(
                string.Format(
                    UiPath_UIAutomationNext.DesktopExecuteBlockedByPopupException,
                    appNames),
                initialException)
            : new FindTargetBlockedException(
                string.Format(
                    UiPath_UIAutomationNext.DesktopFindBlockedByPopupException,
                    appNames),
                initialException);
    }

    protected virtual void BeforeAnalyze(ActivityRuntimeTargetContext runtimeData)
    {
        Logger.Debug?.Write("Before analyze");
    }

    protected virtual void AfterAnalyze(ActivityRuntimeTargetContext runtimeData)
    {
        Logger.Debug?.Write("After analyze");
    }

    private async Task<bool> CanAnalyzeAndInit(ActivityRuntimeTargetContext runtimeData,
        CollectDataSettings settings,
        CancellationToken token)
    {
        if (!await CanExecute())
        {
            Logger.Debug?.Write("Skipping due to config");
            return false;
        }

        if (runtimeData.IsRemoteTarget
            || runtimeData.IsRemoteTargetApp)
        {
            Logger.Debug?.Write("Skipping due to remote target");
            return false;
        }

        // The setting picks between the target's own position and a lookup that can use the
        // application's position; either can yield null, which stops the analysis.
        var targetRegion =
            settings.UseAppPositionForExternalPopups
                ? await PopupDetectionUtils.GetTargetOrAppPosition(runtimeData, token)
                : await PopupDetectionUtils.GetTargetPosition(runtimeData, token);

        Logger.Debug?.Write($"TargetRegion: {targetRegion}");
        if (targetRegion is null)
        {
            return false;
        }

        // Checked after the possibly slow position lookup and before any state is stored.
        token.ThrowIfCancellationRequested();

        var appCard = runtimeData.ApplicationRuntimeData;

        if (appCard is null)
        {
            Logger.Debug?.Write("No app card found");
            return false;
        }

        // Both fields are written together only here, after every check has passed.
        AppCard = appCard;
        TargetRegion = targetRegion;

        return true;
    }

    private static bool IsFindException(Type type)
    {
        return type == typeof(NodeNotFoundException) || type == typeof(RuntimeFindException);
    }
}
