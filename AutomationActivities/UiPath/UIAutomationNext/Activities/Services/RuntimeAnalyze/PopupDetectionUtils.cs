/*
 * Decides at runtime whether a window or UIA popup is an external popup that overlaps an
 * activity's target, and packages its data when it is. GetTargetOrAppPosition and
 * GetTargetPosition find the region to protect: the target's bounds, or failing that the
 * application's bounds shrunk by 15 pixels per side. PopupCoversTargetRegion then checks for any
 * overlap between a popup's bounds and that region. CollectAndCheckPopup first rejects popups that
 * hold one of the activity's targets or share the target's window handle, then collects the popup
 * data. GetUiaPopup picks a UIA popup inside an application only when grouping by size leaves a
 * single candidate.
 */
using UiPath.Shared.Anchor2;
using UiPath.UIAutomationNext.Activities.Design.CommonConverters;
using UiPath.UIAutomationNext.Activities.Services.RuntimeAnalyze.Contracts;
using UiPath.UIAutomationNext.Activities.Services.RuntimeAnalyze.Contracts.Models;
using UiPath.UIAutomationNext.Activities.Services.RuntimeAnalyze.Models;
using UiPath.UIAutomationNext.API.Models;
using UiPath.UIAutomationNext.Contracts;
using UiPath.UIAutomationNext.Enums;
using UiPath.UIAutomationNext.Logger;
using UiPath.UIAutomationNext.Models;
using UiPath.UIAutomationNext.Extensions;
using UiPath.Semantic.Activities.Extensions;

namespace UiPath.UIAutomationNext.Activities.Services.RuntimeAnalyze;

using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

internal class PopupDetectionUtils : IPopupDetectionUtils
{
    private readonly IDriverAsyncService _driverAsyncService;
    private readonly IPopupInformationService _popupInformationService;
    private readonly ISelectorService _selectorService;
    private readonly IDriverApplicationService _driverApplicationService;
    private readonly ITaggedLogger _logger;

    public PopupDetectionUtils(
        IDriverAsyncService driverAsyncService,
        IPopupInformationService popupInformationService,
        ISelectorService selectorService,
        IDriverApplicationService driverApplicationService,
        ITaggedLoggerFactory loggerFactory)
    {
        _driverAsyncService = driverAsyncService;
        _popupInformationService = popupInformationService;
        _selectorService = selectorService;
        _driverApplicationService = driverApplicationService;
        _logger = loggerFactory.Create<PopupDetectionUtils>();
    }

    /// <summary>
    /// Returns the target's bounds when the target resolves, otherwise the bounds of TargetAppNode,
    /// and null only when neither gives a position.
    /// </summary>
    public async Task<Rectangle?> GetTargetOrAppPosition(ActivityRuntimeTargetContext runtimeData, CancellationToken token)
    {
        var result = await GetTargetPosition(runtimeData, token);
        var usedApp = false;

        if (result == null && runtimeData.TargetAppNode != null)
        {
            result = await _driverAsyncService.GetPositionAsync(runtimeData.TargetAppNode, token);
            usedApp = true;
        }

        if (result == null)
        {
            // Something is wrong, there is no target or application
            return null;
        }

        var adjustedPosition = result.Value;
        if (usedApp)
        {
            _logger.Debug?.Write($"Adjusting application borders: {adjustedPosition}");
            // A negative inflate shrinks every side, so width and height each lose 30; for example
            // (0,0,800,600) becomes (15,15,770,570), trimming the application borders the log
            // lines mention.
            adjustedPosition = Rectangle.Inflate(adjustedPosition, -15, -15);
            _logger.Debug?.Write($"After adjusting application borders: {adjustedPosition}");
        }

        return adjustedPosition;
    }

    public async Task<Rectangle?> GetTargetPosition(ActivityRuntimeTargetContext runtimeData, CancellationToken token)
    {
        // The recovered node wins over the node from the original search, so a target found again
        // after recovery is the one measured.
        var node = runtimeData.TargetInfo?.RecoveredTargetNode ??
                   runtimeData.TargetInfo?.OriginalSearchResult?.Target?.UiNode;

        if (!await _driverAsyncService.IsValidAsync(node))
        {
            // Target is not valid
            return null;
        }

        return await _driverAsyncService.GetPositionAsync(node, token);
    }

    public async Task<bool> PopupCoversTargetRegion(Rectangle? targetRegion, IUiNodeX popupNode)
    {
        if (targetRegion == null || popupNode == null)
        {
            return false;
        }

        // These bounds, and not the target's, get the window trim below.
        var nodeArea = await _driverAsyncService.GetPositionAsync(popupNode, false, true);
        if (nodeArea == null)
        {
            return false;
        }

        var popupSelector = await _driverAsyncService.GetSelectorSafeAsync(popupNode);

        var popupArea = nodeArea.Value;
        // Window selectors get the same 15-pixel trim as application bounds, so overlap that falls
        // only inside a window's outer band is not counted.
        if (_selectorService.IsWnd(popupSelector))
        {
            popupArea = Rectangle.Inflate(popupArea, -15, -15);
        }

        var coveredArea = popupArea.IntersectionArea(targetRegion.Value);
        var targetArea = targetRegion.Value.Area();

        // Any positive share counts as an intersection; the ratio is tested only against zero, not
        // against a coverage threshold.
        var ratio = coveredArea / targetArea;
        var intersects = ratio > 0.0;
        if (intersects)
        {
            // The application name is read only for the log message.
            var app = await _driverAsyncService.GetAttributeAsync<string>(popupNode, UiNodeAttribute.Application);
            _logger.Info?.Write(
                $"External Popup / App: '{app}' ({popupArea}) intersects with target ({targetRegion.Value})");
        }

        return intersects;
    }

    /// <summary>
    /// Returns null for a null node, for a popup that holds one of the activity's targets, or when
    /// the popup service collects nothing.
    /// </summary>
    public async Task<PopupDetection?> CollectAndCheckPopup(ActivityRuntimeTargetContext runtimeData,
        IUiNodeX? popupNode, IntPtr? popupHwnd, CollectDataSettings settings, CancellationToken token)
    {
        if (popupNode == null)
        {
            _logger.Debug?.Write("Node is invalid");
            return null;
        }

        // With no handle from the caller, the WindowHandle attribute is read as an int and cast;
        // AnyTargetInPopupWindow compares this value with the target's own handle.
        popupHwnd ??= (IntPtr) await _driverAsyncService.GetAttributeAsync<int>(popupNode,
            UiNodeAttribute.WindowHandle);

        // The popup can INJECT nodes into our own application and CAN indeed steal check because some applications
        // do not use normal popup/tooltips.
        // Therefore, try to exclude popups that are really considered part of the target application.
        if (await AnyTargetInPopupWindow(runtimeData, popupNode, popupHwnd))
        {
            _logger.Debug?.Write("Target is in popup window");
            return null;
        }

        // The popup can be empty at this point or not visible at all
        // In that case the popup will not be detected at all
        token.ThrowIfCancellationRequested();
        // Cancellation is checked once before the collection starts; whether images are gathered
        // comes from settings.CollectImages.
        var nativePopup = await _popupInformationService.CollectPopupDataAsync(popupNode, settings.CollectImages, token);
        if (nativePopup == null)
        {
            _logger.Debug?.Write("Nothing to collect");
            return null;
        }
        var popupApplication = await _driverApplicationService.CreateApplicationAsync(popupNode, token);

        var popupBorders = await _driverAsyncService.GetPositionAsync(popupNode, token);

        // PopupTarget is null when CreateApplicationAsync returns no application, but the popup
        // node is still kept.
        nativePopup.PopupTarget = new NativePopupTargetInfo
        {
            PopupTarget = popupApplication?.ToTargetAppDto(),
            PopupTargetNodeX = popupNode
        };
        // Position stays null when the popup's bounds can't be read.
        nativePopup.Position = popupBorders == null ? null : popupBorders.Value.ToRectangleDto();
        // WindowTarget records the activity's own application, not the popup's.
        nativePopup.WindowTarget = runtimeData.TargetApp?.ToTargetAppDto();
        return nativePopup;
    }

    public async Task<IUiNodeX?> GetUiaPopup(IUiNodeX targetApp, CancellationToken token)
    {
        _logger.Debug?.Write("Trying to find UIA popup");

        // A single partial selector with FindAll set asks for every enabled element of the UIA
        // Popup class under the application, without waiting for it to be ready.
        var popups = await _driverAsyncService.MultiFindAsync(targetApp, new ISelectorData[]
        {
            new PartialSelectorData
            {
                Selector = "<uia cls='Popup' />",
                FindAll = true
            }
        }, NWaitForReady.None, NElementVisibility.Enabled, 0, token);

        // Only one selector was sent, so only the first result set is read.
        var foundPopups = popups?.Values.FirstOrDefault();

        if (foundPopups == null || foundPopups.Matches.IsNullOrEmpty())
        {
            return null;
        }

        _logger.Debug?.Write($"Found {foundPopups.Matches.Length} possible popup nodes");
        var nodePositions = await _driverAsyncService.GetPositionAsync(foundPopups.Matches.Select(m => m.NodeX), token);

        var targetAppPosition = await _driverAsyncService.GetPositionAsync(targetApp, token);
        if (targetAppPosition == null)
        {
            return null;
        }

        // Dividing by the application's area only keeps nodes with a positive area when that area
        // is positive; sorting largest first makes each bucket's example the largest node in its
        // group.
        var overlapping = nodePositions.Where(kv =>
                kv.Value.Area() / targetAppPosition.Value.Area() > 0.0)
            .OrderByDescending(kv => kv.Value.Area())
            .ToList();

        _logger.Debug?.Write($"After filtering invalid sizes remain {overlapping.Count}");

        if (overlapping.Count == 0)
        {
            return null;
        }

        var buckets = new List<(Rectangle Example, IUiNodeX NodeX)>();

        // Each node joins the first bucket whose example contains it under the 0.9 Contains check,
        // otherwise it starts a new bucket; for example a 400x300 popup holding a 380x280 panel
        // yields one bucket if the panel passes that check.
        foreach (var (node, size) in overlapping)
        {
            var found = false;
            foreach (var bucket in buckets)
            {
                if (bucket.Example.Contains(size, 0.9))
                {
                    found = true;
                    break;
                }
            }

            if (!found)
            {
                buckets.Add((size, node));
            }
        }

        _logger.Debug?.Write($"Grouped by size in {buckets.Count} buckets");
        // Exactly one bucket means one clear popup and returns its example node; two or more
        // separate groups are treated as ambiguous and give null.
        return buckets.Count == 1 ? buckets.First().NodeX : null;
    }

    /// <summary>
    /// Checks the target, secondary and verification scope selectors in that order and stops at the
    /// first match; only then compares window handles.
    /// </summary>
    private async Task<bool> AnyTargetInPopupWindow(ActivityRuntimeTargetContext runtimeData, IUiNodeX popupNode,
        IntPtr? popupHwnd)
    {
        if (runtimeData.TargetInfo?.Target != null)
        {
            if (await TargetSelectorIsInPopupWindow(popupNode, runtimeData.TargetInfo.Target.ScopeSelector))
            {
                _logger.Debug?.Write("Activity target was in the detected popup. Ignoring popup");
                return true;
            }
        }

        if (runtimeData.TargetInfo?.SecondaryTarget != null)
        {
            if (await TargetSelectorIsInPopupWindow(popupNode, runtimeData.TargetInfo.SecondaryTarget.ScopeSelector))
            {
                _logger.Debug?.Write("Activity secondary target was in the detected popup. Ignoring popup");
                return true;
            }
        }

        if (runtimeData.TargetInfo?.VerifyTarget != null)
        {
            if (await TargetSelectorIsInPopupWindow(popupNode, runtimeData.TargetInfo.VerifyTarget.ScopeSelector))
            {
                _logger.Debug?.Write("Activity verification target was in the detected popup. Ignoring popup");
                return true;
            }
        }

        // Uses the same node preference as GetTargetPosition.
        var targetNode = runtimeData.TargetInfo?.RecoveredTargetNode ??
                         runtimeData.TargetInfo?.OriginalSearchResult?.Target?.UiNode;

        var realHwnd = (IntPtr) await _driverAsyncService.GetAttributeAsync<int>(targetNode!,
            UiNodeAttribute.WindowHandle);
        // A zero handle is skipped so that a handle that could not be read never matches a popup
        // whose handle also reads zero.
        if (realHwnd != IntPtr.Zero && popupHwnd == realHwnd)
        {
            // Some desktop applications injects their nodes inside popups
            return true;
        }

        return false;
    }

    private async Task<bool> TargetSelectorIsInPopupWindow(IUiNodeX popupNode, string scopeSelector)
    {
        // A blank scope selector gives nothing to match, so that target can't place the popup.
        if (string.IsNullOrWhiteSpace(scopeSelector))
        {
            return false;
        }

        // The popup counts as the target's scope only when the score equals 1.0, the full match
        // value.
        var selectorScore = await _driverAsyncService.GetSelectorScoreAsync(popupNode, scopeSelector);
        return selectorScore.AreEqual(1.0);
    }
}
