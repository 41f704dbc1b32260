using System.Threading.Tasks;
using UiPath.UIAutomationNext;
using UiPath.UIAutomationNext.Activities.Design.PlatformWeb.ViewModels.ExtractData;
using UiPath.UIAutomationNext.Activities.Design.Recorder.Contracts;
using UiPath.UIAutomationNext.Activities.Design.Services.Contracts;
using UiPath.UIAutomationNext.Contracts;
using UiPath.Shared.Recorder.Main.Contracts;

namespace UiPath.UIAutomationNext.Activities.Design.PlatformWeb.Services.Contracts
{
    /// <summary>
    /// Unknown is 0, the default value that ResetSelectionStopReason returns StopReason to.
    /// </summary>
    internal enum SelectionStopReason
    {
        Unknown,
        /// <summary>
        /// StopReason keeps its last assigned value until it is set again or reset.
        /// </summary>
        Confirmed,
        Cancel
    }

    /// <summary>
    /// Interface for the UiSelection service of UiPath.Web
    /// </summary>
    internal interface IWebSelectionService : IUISelectionService
    {
        /// <summary>
        /// Gets or sets the reason for the Stop work of the Selection.
        /// </summary>
        SelectionStopReason StopReason { get; set; }

        /// <summary>
        /// Reset the selection stop reason to default value
        /// </summary>
        void ResetSelectionStopReason();

        /// <summary>
        /// Starts the extract data wizard for the given table.
        /// </summary>
        /// <param name="scrapeTable">The table to be extracted</param>
        /// <param name="ddp">The driver descriptor provider</param>
        /// <param name="options">The selection options</param>
        Task StartExtractDataWizardAsync(
            IWebScrapeTable scrapeTable,
            IDriverDescriptorProvider ddp,
            ISelectionOptions options);

    }
}
