using System.Drawing;
using System.Threading;
using System.Threading.Tasks;
using UiPath.UIAutomationNext.Enums;
using UiPath.UIAutomationNext.Models;

namespace UiPath.UIAutomationNext.Contracts
{
    /// <summary>
    /// Opens, finds, activates and closes the applications the activities act in.
    /// </summary>
    internal interface IDriverApplicationService
    {
        /// <summary>
        /// The application of the window or browser tab, as a card stores it.
        /// </summary>
        Task<ITargetApp> CreateApplicationAsync(IUiNodeX node, CancellationToken token = default);

        /// <summary>
        /// Finds the application's window, opening the application when the card asks so, and
        /// brings it to the foreground; null when it is not found.
        /// </summary>
        Task<IUiNodeX> ActivateApplicationAsync(ITargetApp targetApp, CancellationToken token);

        /// <summary>
        /// The windows of the application of the node, with the top-most one, as at design time.
        /// </summary>
        Task<IApplicationWindows> GetDesignTimeApplicationWindows(IUiNodeX node, CancellationToken token);

        /// <summary>
        /// Resizes the window as asked, toward the given area for a card that keeps its size.
        /// </summary>
        ResizeWindowResult ResizeWindow(IUiNodeX window, NWindowResize resize, Rectangle targetArea);

        Task MinimizeApplication(IApplicationCardRuntimeData application, CancellationToken token);

        void CloseApplication(IApplicationCardRuntimeData application);

        /// <summary>
        /// A screenshot of the window, as PNG in base 64.
        /// </summary>
        Task<string> GetWindowImageAsync(IUiNodeX window);
    }
}
