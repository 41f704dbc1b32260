using System.Activities;

namespace UiPath.Core.Activities
{
    /// <summary>
    /// Shows a hidden window.
    /// </summary>
    public class ShowWindow : BaseWindow
    {
    }
}
