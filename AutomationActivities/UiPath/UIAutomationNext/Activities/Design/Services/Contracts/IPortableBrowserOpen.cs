/*
 * Contract that asynchronously opens a target application in a browser and reports success as a
 * boolean. Chrome is used when no browser is given.
 */
using UiPath.UIAutomationNext.Contracts;
using System.Threading.Tasks;
using UiPath.UIAutomationNext.Enums;

namespace UiPath.UIAutomationNext.Activities.Design.Services.Contracts
{
    internal interface IPortableBrowserOpen
    {
        Task<bool> OpenAsync(ITargetApp targetApp, NBrowserType browser = NBrowserType.Chrome);
    }
}
