using System.Activities.DesignViewModels;

namespace UiPath.UIAutomationNext.Activities.Design.Services.Contracts;

/// <summary>
/// This interface represents the service which provides the <see cref="IViewModelDispatcher"/>
/// </summary>
internal interface IDispatcherProvider
{
    /// <summary>
    /// Returns null when no dispatcher is available, so callers must check before using it.
    /// </summary>
    IViewModelDispatcher? GetDispatcher(IViewModelDispatcher viewModel);
}
