using System;
using System.Drawing;
using System.Threading.Tasks;
using UiPath.UIAutomationNext.Contracts;
using UiPath.UIAutomationNext.Contracts.ActivityActions;
using UiPath.UIAutomationNext.Enums;
using UiPath.UIAutomationNext.Models.ActivityActions;

namespace UiPath.UIAutomationNext.Services
{
    /// <summary>
    /// Mouse and keyboard input to elements, through the driver's actions.
    /// </summary>
    internal class UiInputService : IUiInputService
    {
        /// <summary>How often, in milliseconds, an emptied field is read again while it is checked.</summary>
        private const int VerifyInterval = 100;

        private readonly IDriverService _driverService;
        private readonly IDriverAsyncService _driverAsyncService;
        private readonly IActivityActionService _activityActionService;

        public UiInputService(IDriverService driverService, IDriverAsyncService driverAsyncService, IActivityActionService activityActionService)
        {
            _driverService = driverService;
            _driverAsyncService = driverAsyncService;
            _activityActionService = activityActionService;
        }

        public Task MouseScrollAsync(MouseScrollData data) => _activityActionService.MouseScrollAsync(data);

        /// <summary>
        /// The scroll's point stays where it is on the screen: it becomes an offset from the top
        /// parent's top-left corner, scaled to the screen's DPI already when the data asked for it.
        /// </summary>
        public async Task ToTopParentPositionAsync(MouseScrollData data)
        {
            var topParent = data.NodeX == null ? null : _driverService.GetTopParent(data.NodeX);
            if (topParent == null
                || await _driverAsyncService.GetPositionAsync(data.NodeX, absolute: true) is not { } region
                || await _driverAsyncService.GetPositionAsync(topParent, absolute: true) is not { } topRegion)
            {
                return;
            }

            var offset = data.IsDPIScalingEnabled ? _driverService.ScaleByDPI(data.NodeX, data.OffsetX, data.OffsetY) : new Point((int)data.OffsetX, (int)data.OffsetY);
            var origin = data.OffsetPosition switch
            {
                NPosition.TopRight => new Point(region.Right, region.Top),
                NPosition.BottomLeft => new Point(region.Left, region.Bottom),
                NPosition.BottomRight => new Point(region.Right, region.Bottom),
                NPosition.Left => new Point(region.Left, region.Top + region.Height / 2),
                NPosition.Center => new Point(region.Left + region.Width / 2, region.Top + region.Height / 2),
                _ => region.Location,
            };
            data.NodeX = topParent;
            data.OffsetPosition = NPosition.TopLeft;
            data.IsDPIScalingEnabled = false;
            data.OffsetX = origin.X + offset.X - topRegion.X;
            data.OffsetY = origin.Y + offset.Y - topRegion.Y;
        }

        /// <summary>
        /// Clicks into the field (twice for a field of many lines), selects all of its text and
        /// deletes it; when asked, waits within the timeout for the field to read empty.
        /// </summary>
        public async Task ClearAsync(IUiNodeX node, InputMethod inputMethod, NEmptyFieldMode emptyFieldMode, bool verify, TimeoutToken timeoutToken)
        {
            await _activityActionService.TypeIntoAsync(new TypeIntoData
            {
                NodeX = node,
                InputMethod = inputMethod,
                Text = string.Empty,
                EmptyFieldMode = emptyFieldMode,
                ClickBeforeMode = emptyFieldMode == NEmptyFieldMode.MultiClick ? NClickMode.DoubleClick : NClickMode.Click,
                OffsetPosition = NPosition.Center,
            }, timeoutToken.CancellationToken);

            while (verify && !string.IsNullOrEmpty(await _driverAsyncService.GetValueAsync<string>(node, UiNodeAttribute.Text)))
            {
                if (timeoutToken.IsTimedOut)
                {
                    throw new TimeoutException("The field still holds text after it was emptied.");
                }

                await Task.Delay(VerifyInterval, timeoutToken.CancellationToken);
            }
        }
    }
}
