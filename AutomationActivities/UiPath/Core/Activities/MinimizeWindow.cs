using System.Activities;

namespace UiPath.Core.Activities
{
    /// <summary>
    /// Minimizes a window.
    /// </summary>
    public class MinimizeWindow : BaseWindow
    {
    }
}
