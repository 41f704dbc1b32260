/*
 * The two requests, hide or show, carried by HideShowMainEventArgs.
 */
namespace UiPath.Core.Activities.Design.Controls
{
    public enum HideShowType
    {
        Hide,
        Show
    }
}
