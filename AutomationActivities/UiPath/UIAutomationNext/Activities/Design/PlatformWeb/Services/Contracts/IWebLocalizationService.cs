using System.Collections.Generic;

namespace UiPath.UIAutomationNext.Activities.Design.PlatformWeb.Services.Contracts
{
    /// <summary>
    /// Interface for Studio X localization
    /// </summary>
    internal interface IWebLocalizationService
    {
        /// <summary>
        /// Gets the localization data for the selection screen
        /// </summary>
        /// <returns></returns>
        IDictionary<string, string> GetSelectionLocalizationData();

        /// <summary>
        /// Gets the localization data for the Extract data screen
        /// </summary>
        /// <returns></returns>
        IDictionary<string, string> GetExtractDataLocalizationData();
    }
}
