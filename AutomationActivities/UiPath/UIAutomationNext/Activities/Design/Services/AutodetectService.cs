using System;
using System.Activities.Presentation.Model;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using UiPath.Shared.Extensions;
using UiPath.UIAutomationNext.Activities.Design.Services.Contracts;
using UiPath.UIAutomationNext.Contracts;
using UiPath.UIAutomationNext.Contracts.ActivityActions;
using UiPath.UIAutomationNext.Enums;
using UiPath.UIAutomationNext.Extensions;
using UiPath.UIAutomationNext.Models.ActivityActions;
using UiPath.UIAutomationNext.Properties;

namespace UiPath.UIAutomationNext.Activities.Design.Services;

/// <summary>
/// Finds the interaction mode in which a Type Into activity reaches its element: the element is
/// found in its application, a probe text is typed into it in each mode that this machine offers,
/// from the least intrusive on, and the first mode whose text the element then holds is the
/// answer. The element gets its former text back.
/// </summary>
internal class AutodetectService : IAutodetectService
{
    private const int ActionTimeout = 5000;

    /// <summary>
    /// Simulated typing works in the background; hardware events work where the application takes
    /// only real keys.
    /// </summary>
    private static readonly (NChildInteractionMode Mode, InputMethod Method)[] s_candidates =
    {
        (NChildInteractionMode.Simulate, InputMethod.Simulate),
        (NChildInteractionMode.HardwareEvents, InputMethod.HardwareEvents),
    };

    private readonly IActivityActionService _activityActionService;
    private readonly IWindowService _windowService;
    private readonly ILoadingService _loadingService;
    private readonly IInteractionModeService _interactionModeService;
    private readonly DesignTimeTargetFindService _targetFindService;

    public AutodetectService(IActivityActionService activityActionService, IDriverBrowserService driverBrowserService, IWindowService windowService,
        ILoadingService loadingService, ITargetFindService targetFindService, IArgumentStringViewService argumentStringViewService,
        IUIAutomationScopeProviderService scopeProviderService, IInteractionModeService interactionModeService)
    {
        _activityActionService = activityActionService;
        _windowService = windowService;
        _loadingService = loadingService;
        _interactionModeService = interactionModeService;
        _targetFindService = new DesignTimeTargetFindService(argumentStringViewService, targetFindService, scopeProviderService, windowService, null, null);
    }

    public bool ShowInputMethodAutodetectionDialog()
        => _windowService.ShowQuestion(UiPath_UIAutomationNext.InputMethodAutodetectionQuestion);

    public void ShowInputMethodAutodetectionResult(NChildInteractionMode mode)
        => _windowService.ShowInfo(string.Format(UiPath_UIAutomationNext.InputMethodAutoUpdated, NChildInteractionMode.Automatic.GetDisplayName(), mode.GetDisplayName()));

    /// <summary>
    /// Automatic when the element is not found or takes the text in none of the modes.
    /// </summary>
    public async Task<NChildInteractionMode> GetTypeIntoInteractionModeAsync(ModelItem modelItem, CancellationToken token)
    {
        using (_loadingService.CreateScope())
        {
            var node = (await _targetFindService.FindAsync(modelItem, true, token))?.UiNode;
            if (node == null)
            {
                return NChildInteractionMode.Automatic;
            }

            var original = await GetTextAsync(node, token) ?? string.Empty;
            var probe = "probe" + Guid.NewGuid().ToString("N").Substring(0, 8);
            foreach (var candidate in s_candidates.Where(c => _interactionModeService.IsAvailable(c.Mode)))
            {
                token.ThrowIfCancellationRequested();
                try
                {
                    await TypeAsync(node, candidate.Method, probe, token);
                    if ((await GetTextAsync(node, token))?.Contains(probe) == true)
                    {
                        await TypeAsync(node, candidate.Method, original, token);
                        return candidate.Mode;
                    }
                }
                catch (Exception ex) when (ex is not OperationCanceledException)
                {
                    // A mode that the element refuses is one that does not work; the next is tried.
                }
            }

            return NChildInteractionMode.Automatic;
        }
    }

    private Task TypeAsync(IUiNodeX node, InputMethod method, string text, CancellationToken token)
        => _activityActionService.TypeIntoAsync(new TypeIntoData
        {
            NodeX = node,
            Timeout = ActionTimeout,
            Text = text,
            InputMethod = method,
            ActivateBefore = true,
            ClickBeforeMode = NClickMode.Click,
            EmptyFieldMode = NEmptyFieldMode.EmptyBeforeTyping
        }, token);

    private async Task<string> GetTextAsync(IUiNodeX node, CancellationToken token)
        => (await _activityActionService.GetTextAsync(new GetTextData { NodeX = node, Timeout = ActionTimeout }, token))?.Text;
}
