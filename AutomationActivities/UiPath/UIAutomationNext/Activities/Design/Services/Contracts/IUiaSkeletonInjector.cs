/*
 * Contract for injecting loading skeletons and the selection screen into a page. It also starts a
 * cross-tab remote port, sets the selection-screen version and reports the theme.
 */
using UiPath.UIAutomationNext.Contracts;
using System.Threading.Tasks;

namespace UiPath.UIAutomationNext.Activities.Design.Services.Contracts;

internal interface IUiaSkeletonInjector
{
    Task<bool> StartCrossTabUiaRemotePortAsync(string portName);
    /// <summary>
    /// Theme is 0 when the caller does not pass one.
    /// </summary>
    Task ShowLoadingSkeletonAsync(SkeletonType skeletonType, string toastMessage, int theme = 0);
    Task HideLoadingSkeletonAsync();
    Task<bool> InitializeSelectionScreenIfLoadedAsync();
    Task SetSelectionScreenVersionAsync( string version);
    Task<bool> IsDarkTheme();
}
