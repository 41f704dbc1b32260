/*
 * The designer's entry point to the object repository. It saves targets and applications, deletes
 * by reference, retrieves or searches screens and targets, offers a picker over found objects, and
 * records selector-to-reference cache entries. IsEnabled and the settable VariablesProvider are
 * state that implementations can consult across calls. Every asynchronous member takes a
 * cancellation token.
 */
using UiPath.Platform.ObjectLibrary;
using UiPath.Shared.ObjectLibrary;
using UiPath.Shared.Recorder.Design.Contracts;
using UiPath.UIAutomationNext.Contracts;


namespace UiPath.UIAutomationNext.Activities.Design.Services.Contracts;

internal interface IObjectRepositoryProvider : IService
{
    bool IsEnabled { get; set; }

    IVariablesProvider VariablesProvider { get; set; }

    /// <summary>
    /// Saving a target takes the reference of its parent and returns an object reference. Saving an
    /// application takes a selector and returns repository info instead.
    /// </summary>
    Task<IObjectReference> SaveAsync(TargetAnchorable target, string parentReference, string displayName, CancellationToken token);
    Task<ObjectRepositoryInfo> SaveAsync(TargetApp targetApp, string selector, string displayName, CancellationToken token);
    Task DeleteAsync(string reference, CancellationToken token);

    Task<ObjectWithScreenContent> GetScreenAsync(string reference, CancellationToken token);
    Task<ObjectWithScreenContent> GetParentScreenAsync(Platform.ObjectLibrary.LibraryObject fromObject, CancellationToken token);
    Task<IReadOnlyCollection<ObjectWithScreenContent>> FindScreensAsync(string selector, IUiNodeX node, CancellationToken token);
    Task<IReadOnlyCollection<ObjectWithTargetContent>> FindTargetsAsync(string selector, ITargetDescriptorElement targetElement, IApplicationDescriptorElement application, CancellationToken token);

    /// <summary>
    /// Picks one object out of the given collection, using the selection interaction for the
    /// choice.
    /// </summary>
    Task<ObjectWithContent> ShowObjectPickerAsync(IReadOnlyCollection<ObjectWithContent> objects, ISelectionInteraction selectionInteraction, CancellationToken token);

    Task AddToCacheAsync(string selector, string reference, CancellationToken token);
}
