/*
 * Shows a loading toast over a target node while form fields are being discovered, and hides it on
 * disposal. A scope can be attached only once, and disposing it before attaching throws.
 */
using System;
using System.Threading.Tasks;
using UiPath.UIAutomationNext.Properties;
using UiPath.UIAutomationNext.Activities.Design.Services.Contracts;
using UiPath.UIAutomationNext.Contracts;

namespace UiPath.UIAutomationNext.Activities.Design.Services;

internal class DiscoverFieldsProgressScope(
        IUiaSkeletonInjectorFactory uiaSkeletonInjectorFactory
    ) : IDiscoverFieldsProgressScope
{
    private readonly IUiaSkeletonInjectorFactory _uiaSkeletonInjectorFactory = uiaSkeletonInjectorFactory;
    
    private IUiNodeX _nodeX;
    private IUiaSkeletonInjector _uiaSkeletonInjector;

    /// <summary>
    /// Throws InvalidOperationException on a second attach and ArgumentNullException for a null
    /// node. The node is stored before the toast is shown, so disposal still runs its hide step if
    /// showing the toast fails.
    /// </summary>
    public async Task AttachAsync(IUiNodeX nodeX)
    {
        if (_nodeX != null)
        {
            throw new InvalidOperationException();
        }

        _nodeX = nodeX ?? throw new ArgumentNullException(nameof(nodeX));

        _uiaSkeletonInjector = _uiaSkeletonInjectorFactory.CreateInjectorForDriver(_nodeX);

        await _uiaSkeletonInjector.ShowLoadingSkeletonAsync(
                SkeletonType.Toast,
                UiPath_UIAutomationNext.DiscoveringFormFields);
    }

    /// <summary>
    /// Hides the toast only when an injector was created.
    /// </summary>
    public async ValueTask DisposeAsync()
    {
        if (_nodeX == null)
        {
            throw new InvalidOperationException();
        }

        if (_uiaSkeletonInjector is not null)
        {
            await _uiaSkeletonInjector.HideLoadingSkeletonAsync();
        }
    }
}
