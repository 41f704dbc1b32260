/*
 * A recovery strategy for system UWP app windows detected over the target. CanRecover returns true
 * only when the strategy config is enabled and some SystemUWPAppOverDetection has popups.
 * RecoverAsync sends one Escape keystroke to the active top window, whatever the number of
 * detections. It then reads the window handles of all popup nodes in one batched driver call. It
 * marks the whole set closed only if none of those handles is reported visible by
 * IsSystemUwpVisible.
 */
using UiPath.UIAutomationNext.Activities.Extensions;
using UiPath.UIAutomationNext.Activities.Services.RuntimeAnalyze.Configs.Strategies;
using UiPath.UIAutomationNext.Activities.Services.RuntimeAnalyze.Contracts;
using UiPath.UIAutomationNext.Activities.Services.RuntimeAnalyze.Models;
using UiPath.UIAutomationNext.Contracts;
using UiPath.UIAutomationNext.Contracts.ActivityActions;
using UiPath.UIAutomationNext.Enums;
using UiPath.UIAutomationNext.Extensions;
using UiPath.UIAutomationNext.Logger;
using UiPath.UIAutomationNext.Models;
using UiPath.UIAutomationNext.Models.ActivityActions;

namespace UiPath.UIAutomationNext.Activities.Services.RuntimeAnalyze.Strategies;

internal class SystemUWPAppsRecovery : IFaultRecovery
{
    private readonly IActivityActionService _activityActionService;
    private readonly IWin32Service _win32Service;
    private readonly IRuntimeAnalyzerConfigService _configService;
    private readonly IDriverService _driverService;
    private readonly ITaggedLogger _logger;

    public SystemUWPAppsRecovery(
        IRuntimeAnalyzerConfigService configService,
        IDriverService driverService,
        IActivityActionService activityActionService,
        IWin32Service win32Service,
        ITaggedLoggerFactory loggerFactory)
    {
        _configService = configService;
        _driverService = driverService;
        _activityActionService = activityActionService;
        _win32Service = win32Service;
        _logger = loggerFactory.Create<SystemUWPAppsRecovery>();
    }

    public async Task<bool> CanRecover(ActivityRuntimeTargetContext runtimeContext, List<DetectionBase>? detections)
    {
        var config = (await _configService.GetAIRobotConfig()).GetStrategyConfig<SystemUWPAppsRecoveryConfig>();

        _logger.Debug?.Write($"{nameof(SystemUWPAppsRecovery)} Strategy enabled: {config.Enabled}");

        if (!config.Enabled)
        {
            return false;
        }

        // A null list, or detections with null or empty Popups, yield false.
        return detections?.OfType<SystemUWPAppOverDetection>().Any(a => a.Popups?.Any() ?? false) == true;
    }

    public async Task<RecoveryResult> RecoverAsync(
        ActivityRuntimeTargetContext runtimeContext,
        List<DetectionBase> detections,
        CancellationToken token)
    {
        // Same filter as CanRecover, so SelectMany below never meets a null Popups.
        var foundDetections = detections.OfType<SystemUWPAppOverDetection>().Where(t => t.Popups?.Any() == true).ToList();

        var result = new RecoveryResult(foundDetections);

        // A fresh node with no selector, given a 500 timeout and AutoActivate, serves as the
        // target for the keystroke.
        var topWindowNode = _driverService.GetNewNode();
        _driverService.SetTimeout(topWindowNode, 500);
        topWindowNode.AutoActivate = true;
        var shortcutData = new KeyboardShortcutData()
        {
            NodeX = topWindowNode,
            ClickBeforeMode = NClickMode.DoNotClick
        };
        ((MousePositionData)shortcutData).InputMethod = InputMethod.AutoFallback;
        shortcutData.DelayBetweenKeys = 500;
        shortcutData.ActivateBefore = true;
        // One Escape key, sent once before any handle is read.
        shortcutData.Shortcuts = new List<string> { "[k(esc)]" };
        await _activityActionService.SendKeyboardShortcutsAsync(shortcutData, token);

        // Flattens the popup nodes of every detection into one sequence for the batched attribute
        // read.
        var popupWindows = foundDetections.SelectMany(d => d.Popups).Select(p => p.Node);

        var foundWindows = (await _driverService.GetAttributeAsync<int>(
            popupWindows,
            UiNodeAttribute.WindowHandle))?.Values;

        // The whole set shares one outcome. It is false when no handles come back, and true only
        // if no handle passes IsSystemUwpVisible.
        result.UpdateRecovery(
            foundDetections,
            foundWindows?.All(hwnd => !_win32Service.IsSystemUwpVisible(new IntPtr(hwnd))) == true,
            InterferenceRecoverType.Close);

        return result;
    }
}
