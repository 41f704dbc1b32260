/*
 * Builds the input data objects for select, screenshot, hover, click, type and highlight actions
 * on a UI node, so callers get the same settings from one place. The screenshot, hover, click and
 * type builders apply the shared ActionTimeout, and the hover, click and type builders turn DPI
 * scaling off.
 */
using System.Drawing;
using UiPath.UIAutomationNext.Contracts;
using UiPath.UIAutomationNext.Contracts.ActivityActions;
using UiPath.UIAutomationNext.Enums;
using UiPath.UIAutomationNext.Models.ActivityActions;

namespace UiPath.Semantic.Activities.Services;

internal class ActivityActionHelpers
{
    /// <summary>
    /// Shared timeout for the screenshot, hover, click and type actions; changing it changes all
    /// four.
    /// </summary>
    public const int ActionTimeout = 10000;
    /// <summary>
    /// Opaque green used by GetHighlightData.
    /// </summary>
    private static readonly Color s_targetColor = Color.FromArgb(byte.MaxValue, 50, 184, 18);

    /// <summary>
    /// Sets no Timeout, unlike most builders here, and allows acting on a disabled element.
    /// </summary>
    public static ISelectItemData GetSelectItemData(IUiNodeX node, string item)
    {
        return new SelectItemData
        {
            NodeX = node,
            AlterIfDisabled = true,
            Item = item,
        };
    }

    /// <summary>
    /// Captures only the client area to a file, without scrolling the element into view or bringing
    /// the app forward.
    /// </summary>
    public static ITakeScreenshotData GetScreenshotData(IUiNodeX targetNode)
    {
        return new TakeScreenshotData
        {
            NodeX = targetNode,
            Timeout = ActionTimeout,
            ScreenshotMode = TakeScreenshotMode.ClientArea,
            Mode = NFileNameMode.File,
            ScrollElementInView = false,
            BringAppIntoView = false,
        };
    }

    /// <summary>
    /// Moves the cursor smoothly onto the node over a duration of 200.
    /// </summary>
    public static IHoverData GetHoverData(IUiNodeX targetNode, InputMethod inputMethod)
    {
        return new HoverData
        {
            NodeX = targetNode,
            Timeout = ActionTimeout,
            InputMethod = inputMethod,
            CursorMotionType = CursorMotionType.Smooth,
            Duration = 200,
            IsDPIScalingEnabled = false,
        };
    }

    /// <summary>
    /// Produces a single left click; the offsets are measured from offsetPosition, so the defaults
    /// click the node's centre.
    /// </summary>
    public static IClickData GetClickData(
        IUiNodeX targetNode,
        InputMethod inputMethod,
        NPosition offsetPosition = NPosition.Center,
        float offsetX = 0,
        float offsetY = 0,
        CursorMotionType cursorMotionType = CursorMotionType.Smooth)
    {
        return new ClickData
        {
            NodeX = targetNode,
            InputMethod = inputMethod,
            Timeout = ActionTimeout,
            CursorMotionType = cursorMotionType,
            AlterIfDisabled = true,
            MouseButton = NMouseButton.LeftButton,
            ClickType = NClickType.Single,
            OffsetPosition = offsetPosition,
            OffsetX = offsetX,
            OffsetY = offsetY,
            ScrollTimeoutMs = 50, // coming from Chrome Browser activities
            IsDPIScalingEnabled = false,
        };
    }

    /// <summary>
    /// The single offset is applied to both X and Y, so an offset of 5 shifts the point by 5 on
    /// each axis from offsetPosition. With the defaults the field is neither clicked nor emptied
    /// first, and keys are sent with a delay of 20 between them.
    /// </summary>
    public static ITypeIntoData GetTypeIntoData(
        IUiNodeX node,
        InputMethod inputMethod,
        string text,
        NEmptyFieldMode emptyFieldMode = NEmptyFieldMode.None,
        NClickMode clickMode = NClickMode.None,
        NPosition offsetPosition = NPosition.Center,
        float offset = 0)
    {
        return new TypeIntoData
        {
            NodeX = node,
            InputMethod = inputMethod,
            Timeout = ActionTimeout,
            Text = text,
            ClickBeforeMode = clickMode,
            CursorMotionType = CursorMotionType.Smooth,
            EmptyFieldMode = emptyFieldMode,
            ActivateBefore = false,
            AlterIfDisabled = true, // this is the case of kendo controls - they are disabled but still be able to collect Value attribute, and the support typing after simulate click (forcing them to open), so we are going to use that
            DelayBetweenKeys = 20,
            OffsetPosition = offsetPosition,
            OffsetX = offset,
            OffsetY = offset,
            IsDPIScalingEnabled = false,
        };
    }

    public static IHighlightData GetHighlightData(IUiNodeX node)
    {
        return new HighlightData
        {
            NodeX = node,
            Duration = 500,
            Color = s_targetColor,
        };
    }
}
