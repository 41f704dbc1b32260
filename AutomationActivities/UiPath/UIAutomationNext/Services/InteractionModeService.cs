using System.Runtime.InteropServices;
using UiPath.UIAutomationNext.Contracts;
using UiPath.UIAutomationNext.Enums;

namespace UiPath.UIAutomationNext.Services;

/// <summary>
/// The input methods that go through the Windows desktop (hardware events, window messages, the
/// background ones) reach applications only on Windows, outside the designer that runs in a
/// browser; simulated input and the browser's debugger reach them everywhere.
/// </summary>
internal class InteractionModeService : IInteractionModeService
{
    private readonly IEnvironmentExecutionService _environmentExecutionService;

    public InteractionModeService(IEnvironmentExecutionService environmentExecutionService)
    {
        _environmentExecutionService = environmentExecutionService;
    }

    public bool IsAvailable(NInteractionMode mode) => mode switch
    {
        NInteractionMode.HardwareEvents or NInteractionMode.WindowMessages or NInteractionMode.Background
            or NInteractionMode.BackgroundResilient or NInteractionMode.UiElement => HasDesktopInput,
        _ => true,
    };

    public bool IsAvailable(NChildInteractionMode mode) => mode switch
    {
        NChildInteractionMode.HardwareEvents or NChildInteractionMode.SimulateOrWindowMessages => HasDesktopInput,
        _ => true,
    };

    private bool HasDesktopInput => _environmentExecutionService?.IsBrowser != true && RuntimeInformation.IsOSPlatform(OSPlatform.Windows);
}
