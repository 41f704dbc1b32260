/*
 * Exposes the window caption height from system parameters as a double.
 */
namespace UiPath.Shared.Recorder.Design.Services.Contracts
{
    internal interface ISystemParametersService
    {
        double CaptionHeight { get; }
    }
}
