using System.Threading.Tasks;

namespace UiPath.UIAutomationNext.Shared.Services.Contracts
{
    /// <summary>
    /// Interface for providing Studio theme information
    /// </summary>
    internal interface IStudioThemeProvider
    {
        /// <summary>
        /// Used for studio theme integration via negotiate
        /// </summary>
        Task<int> GetThemeAsync();
    }
}
