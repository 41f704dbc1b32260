using System.Activities;

namespace UiPath.Core.Activities
{
    /// <summary>
    /// Restores a window.
    /// </summary>
    public class RestoreWindow : BaseWindow
    {
    }
}
