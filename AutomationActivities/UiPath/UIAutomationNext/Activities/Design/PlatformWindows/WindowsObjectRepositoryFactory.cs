/*
 * Builds object repository view models for the Windows design platform, pulling every collaborator
 * from the injected service resolver at call time rather than at construction. The target path
 * wraps a preview view model with the default repository configuration, and the extract-data path
 * is not offered here.
 */
using UiPath.Shared.ObjectLibrary;
using UiPath.UIAutomationNext.Activities.Design.Models;
using UiPath.UIAutomationNext.Activities.Design.Services.Contracts;
using UiPath.UIAutomationNext.Activities.Design.ViewModels;
using UiPath.UIAutomationNext.Activities.Design.ViewModels.Activities.Base;
using UiPath.UIAutomationNext.Contracts;
using UiPath.Shared.Activities.Design.Contracts;

namespace UiPath.UIAutomationNext.Activities.Design.PlatformWindows;

internal class WindowsObjectRepositoryFactory : IPortableObjectRepositoryFactory
{
    private readonly IServiceResolver _resolver;
    

    public WindowsObjectRepositoryFactory(IServiceResolver resolver)
    {
        _resolver = resolver;
    }

    /// <summary>
    /// Each call resolves six services anew and returns a fresh container with the default config,
    /// so an unregistered service surfaces here rather than in the constructor.
    /// </summary>
    public LibraryObjectContainerViewModel GetTargetObjectRepositoryViewModel(TargetActivityViewModel targetActivityViewModel,
        BaseTargetPreviewViewModel targetPreviewViewModel)
    {
        return new TargetPreviewObjectContainerViewModel(targetPreviewViewModel,
            _resolver.Get<UiPath.Shared.Activities.Design.Contracts.IDispatcherService>(),
            _resolver.Get<IObjectRepositoryService>(),
            _resolver.Get<UiPath.Shared.Activities.Services.Interfaces.IAttachedDataService>(),
            _resolver.Get<ITargetingMethodsService>(),
            _resolver.Get<IWindowService>(),
            _resolver.Get<ISyncObjectsService>(),
            ObjectRepositoryActivityConfig.Default
        );
    }

    public LibraryObjectContainerViewModel GetExtractDataObjectContainerViewModel(
        BaseTargetPreviewViewModel targetPreviewViewModel)
    {
        // Extract-data containers are not provided on this platform, and any call throws
        // NotSupportedException.
        throw new NotSupportedException();
    }
}
