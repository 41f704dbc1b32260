using System.Threading.Tasks;
using UiPath.UIAutomationNext.Activities.Design.Recorder.Contracts;

namespace UiPath.UIAutomationNext.Activities.Design.PlatformWeb.ViewModels.ExtractData
{
    /// <summary>
    /// Contract used for extracting tables over html
    /// </summary>
    internal interface IWebScrapeTable
    {

        /// <summary>
        /// Launches the extract data wizard
        /// </summary>
        /// <returns>True if the wizard finished successfully</returns>
        Task<bool> OpenWizard();

        /// <summary>
        /// Refreshes the preview and content
        /// </summary>
        /// <returns></returns>
        Task Refresh();

        /// <summary>
        /// Cancel is synchronous, unlike OpenWizard and Refresh; OpenWizard yields false when the
        /// wizard does not finish successfully.
        /// </summary>
        void Cancel();
    }
}
