using UiPath.Shared.Recorder;

namespace UiPath.UIAutomationNext.Contracts;

/// <summary>
/// An application as the recorder shows it: the application, its node and its windows.
/// </summary>
internal interface IApplicationDescriptorElement : IDescriptorElement
{
    ITargetApp Application { get; }

    IUiNodeX NodeX { get; }

    IApplicationWindows ApplicationWindows { get; }
}
