using System.Activities;

namespace UiPath.Core.Activities
{
    /// <summary>
    /// Hides a window.
    /// </summary>
    public class HideWindow : BaseWindow
    {
    }
}
