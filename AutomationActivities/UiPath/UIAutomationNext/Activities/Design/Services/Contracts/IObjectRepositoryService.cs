/*
 * Object repository operations that the designer builds on: typed lookup by reference, saving,
 * find-or-create of screens and applications, deletion, parent lookup, filtered queries, attribute
 * reads and design data. Results come back as reference strings or as objects paired with their
 * content. Every member is asynchronous and cancellable.
 */
using UiPath.Platform.ObjectLibrary;
using UiPath.Shared.ObjectLibrary;
using UiPath.UIAutomationNext.Contracts;
using UiPath.UIAutomationNext.Models;

namespace UiPath.UIAutomationNext.Activities.Design.Services.Contracts;

internal interface IObjectRepositoryService : IService
{
    /// <summary>
    /// The type argument is constrained to object references and sets the content type of the
    /// returned wrapper.
    /// </summary>
    Task<ObjectWithContent<T>> GetAsync<T>(string reference, CancellationToken token) where T : IObjectReference;
    Task<ObjectRepositoryInfo> SaveAsync(TargetApp application, string displayName, CancellationToken token);
    /// <summary>
    /// Each find-or-create pair returns a reference string. One overload of each pair also takes a
    /// timeout as a double.
    /// </summary>
    Task<string> FindOrCreateScreenAsync(ITargetAnchorable target, IVariablesProvider provider, double timeout, CancellationToken token);
    Task<string> FindOrCreateScreenAsync(ITargetAnchorable target, IVariablesProvider provider, CancellationToken token);
    Task<string> FindOrCreateAppAsync(TargetApp targetApp, string objectName, CancellationToken token);
    Task<string> FindOrCreateAppAsync(TargetApp targetApp, string objectName, double timeout, CancellationToken token);
    Task<ObjectWithTargetContent> SaveAsync(TargetAnchorable target, string parentReference, string displayName, CancellationToken token);
    Task DeleteAsync(string reference, CancellationToken token);

    Task<LibraryObject> GetFirstParentAsync(LibraryObject fromObject, string parentType, CancellationToken token);
    Task<ObjectWithScreenContent> GetParentScreenAsync(LibraryObject fromObject, CancellationToken token);

    Task<IEnumerable<ObjectWithContent<ObjectRepositoryScreenData>>> GetScreensAsync(Func<ObjectRepositoryScreenData, bool> filter, CancellationToken token);
    Task<IEnumerable<ObjectWithTargetContent>> GetTargetsAsync(Func<ObjectRepositoryTargetData, bool> filter, CancellationToken token);

    /// <summary>
    /// Attributes can be read by a reference string with a type argument, or by an existing
    /// reference object.
    /// </summary>
    Task<string> GetAttribute<T>(string reference, string attribute, CancellationToken token) where T : IObjectReference;
    Task<string> GetAttribute(IObjectReference objReference, string attribute, CancellationToken token);

    /// <summary>
    /// What the library keeps now for the designer with the given element; null when it keeps none.
    /// </summary>
    Task<ObjectRepositoryDesignData> GetDesignData(ObjectRepositoryTargetData target, CancellationToken token = default);
}
