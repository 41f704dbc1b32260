/*
 * Contract that selects a browser tab from its info and asynchronously returns the target app.
 * Saving an image is off by default.
 */
using System.Threading.Tasks;
using UiPath.UIAutomationNext.Contracts;

namespace UiPath.UIAutomationNext.Activities.Design.Services.Contracts
{
    internal interface ITabSelection
    {
        Task<ITargetApp> SelectTab(BrowserTabInfo browserTabInfo, bool saveImage = false);
    }
}
