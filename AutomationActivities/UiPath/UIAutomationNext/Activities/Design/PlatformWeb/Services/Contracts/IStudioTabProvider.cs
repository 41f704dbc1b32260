using System.Threading.Tasks;
using UiPath.UIAutomationNext;
using UiPath.UIAutomationNext.Contracts;
using UiPath.UIAutomationNext.Enums;

namespace UiPath.UIAutomationNext.Activities.Design.PlatformWeb.Services.Contracts
{
    /// <summary>
    /// Interface for the StudioTabProvider methods
    /// </summary>
    internal interface IStudioTabProvider
    {
        /// <summary>
        /// Gets the studio tab
        /// </summary>
        /// <returns></returns>
        Task<IUiNodeX> GetStudioTabAsync();
    }
}
