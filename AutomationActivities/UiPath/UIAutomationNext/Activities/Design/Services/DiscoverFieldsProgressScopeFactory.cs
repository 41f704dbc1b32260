/*
 * Creates a new progress scope on each call, because a scope accepts only one attach; every scope
 * shares the injected skeleton injector factory.
 */
using UiPath.UIAutomationNext.Activities.Design.Services.Contracts;

namespace UiPath.UIAutomationNext.Activities.Design.Services;

internal class DiscoverFieldsProgressScopeFactory(
        IUiaSkeletonInjectorFactory uiaSkeletonInjectorFactory
    ) : IDiscoverFieldsProgressScopeFactory
{
    private readonly IUiaSkeletonInjectorFactory _uiaSkeletonInjectorFactory = uiaSkeletonInjectorFactory;

    public IDiscoverFieldsProgressScope Create()
    {
        return new DiscoverFieldsProgressScope(_uiaSkeletonInjectorFactory);
    }
}
