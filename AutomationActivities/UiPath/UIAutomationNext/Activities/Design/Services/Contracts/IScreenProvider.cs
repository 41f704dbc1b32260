/*
 * Returns an array of screen information records.
 */
using UiPath.Shared.Recorder.Contracts;

namespace UiPath.UIAutomationNext.Activities.Design.Services.Contracts
{
    internal interface IScreenProvider : IService
    {
        IScreenInfo[] GetScreenInfos();
    }
}
