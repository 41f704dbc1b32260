using System;
using System.Collections.Generic;
using System.Drawing;
using System.Threading;
using System.Threading.Tasks;

namespace UiPath.UIAutomationNext.Contracts
{
    /// <summary>
    /// Draws a frame around elements on the screen for a while.
    /// </summary>
    internal interface IUiHighlightService
    {
        Task HighlightAsync(IEnumerable<IUiNodeX> nodes, CancellationToken token);

        Task HighlightAsync(IUiNodeX node, CancellationToken token);

        Task HighlightAsync(IUiNodeX node, Color color, TimeSpan duration);
    }
}
