/*
 * Matches candidate object repository entries against a selection. Screens are matched by selector
 * and UI node, and targets by selector, target element and application. Both calls are
 * asynchronous and cancellable.
 */
using UiPath.UIAutomationNext.Contracts;


namespace UiPath.UIAutomationNext.Activities.Design.Services.Contracts;

internal interface IObjectRepositoryMatchingService : IService
{
    Task<IReadOnlyCollection<ObjectWithScreenContent>> MatchScreensAsync(
        IReadOnlyCollection<ObjectWithScreenContent> screens,
        string selector,
        IUiNodeX node,
        CancellationToken token);

    Task<IReadOnlyCollection<ObjectWithTargetContent>> MatchTargetsAsync(
        IReadOnlyCollection<ObjectWithTargetContent> targets,
        string selector,
        ITargetDescriptorElement targetElement,
        IApplicationDescriptorElement application,
        CancellationToken token);
}
