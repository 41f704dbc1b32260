using System.Activities;

namespace UiPath.Core.Activities
{
    /// <summary>
    /// Maximizes a window.
    /// </summary>
    public class MaximizeWindow : BaseWindow
    {
    }
}
