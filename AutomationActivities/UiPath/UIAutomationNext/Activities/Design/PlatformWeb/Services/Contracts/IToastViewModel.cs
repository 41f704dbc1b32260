using System.Threading.Tasks;

namespace UiPath.UIAutomationNext.Activities.Design.PlatformWeb.Services.Contracts;

/// <summary>
/// Contract for a view model that represents a toast in Studio
/// </summary>
internal interface IToastViewModel
{
    /// <summary>
    /// Method for showing a toast
    /// </summary>
    /// <param name="message">The message that will be displayed inside the toast</param>
    void ShowToast(string message);

    /// <summary>
    /// Method for triggering toast visibility.
    /// Use this when trying to display a previously hidden toast.
    /// </summary>
    void RestoreToast();

    /// <summary>
    /// Method for hiding a toast and then closing it.
    /// Use this when you want to trigger the closing animation of the toast
    /// and then actually hide it so it is not visible in the UI.
    /// </summary>
    /// <returns></returns>
    Task CloseToastAsync();

    /// <summary>
    /// Method for hiding the toast without notifying attached components.
    /// Use this when the animation has completed and we now want to hide the toast.
    /// NOTE: To use that you will need to handle the <see cref="ToastViewModel.AnimationCompleted"/> event and write the needed functionality.
    /// </summary>
    /// <returns></returns>
    Task HideToastAsync();

    /// <summary>
    /// The visibility of the toast
    /// </summary>
    bool IsVisible { get; }
}
