using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using UiPath.UIAutomationNext.Contracts;
using UiPath.UIAutomationNext.Contracts.ActivityActions;
using UiPath.UIAutomationNext.Models.ActivityActions;

namespace UiPath.UIAutomationNext.Services
{
    /// <summary>
    /// Highlights elements through the activity actions, in red for a second and a half unless told
    /// otherwise; the elements of one call are highlighted together.
    /// </summary>
    internal class UiHighlightService : IUiHighlightService
    {
        private static readonly TimeSpan s_defaultDuration = TimeSpan.FromSeconds(1.5);

        private readonly IActivityActionService _activityActionService;

        public UiHighlightService(IActivityActionService activityActionService)
        {
            _activityActionService = activityActionService;
        }

        /// <summary>
        /// Null nodes are skipped. All nodes are highlighted at once, and the task ends when every
        /// highlight has.
        /// </summary>
        public Task HighlightAsync(IEnumerable<IUiNodeX> nodes, CancellationToken token) =>
            Task.WhenAll(nodes.Where(n => n != null).Select(n => HighlightAsync(n, Color.Red, s_defaultDuration, token)));

        public Task HighlightAsync(IUiNodeX node, CancellationToken token) => HighlightAsync(node, Color.Red, s_defaultDuration, token);

        /// <summary>
        /// Runs without a token, so it cannot be cancelled.
        /// </summary>
        public Task HighlightAsync(IUiNodeX node, Color color, TimeSpan duration) => HighlightAsync(node, color, duration, CancellationToken.None);

        /// <summary>
        /// Duration is passed as whole milliseconds, with fractions cut off: 1.5 seconds gives
        /// 1500.
        /// </summary>
        private Task HighlightAsync(IUiNodeX node, Color color, TimeSpan duration, CancellationToken token) =>
            _activityActionService.HighlightAsync(new HighlightData
            {
                NodeX = node,
                Color = color,
                Duration = (int)duration.TotalMilliseconds
            }, token);
    }
}
