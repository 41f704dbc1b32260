using System.Drawing;

namespace UiPath.UIAutomationNext.Activities.Design.Services.Contracts
{
    /// <summary>
    /// Keeps the last position of each kind of designer window, by a key of the window.
    /// </summary>
    internal interface IWindowPositionHandler
    {
        /// <summary>
        /// Null when no position was saved under the key.
        /// </summary>
        Point? LoadLastWindowPosition(string key);

        void SaveLastWindowPosition(string key, Point position);
    }
}
