/*
 * Preview outcome: a success flag plus the scraping method and options.
 */
using UiPath.UIAutomationNext.Contracts;
using UiPath.UIAutomationNext.Enums;
using UiPath.UIAutomationNext.Models;

namespace UiPath.UIAutomationNext.Activities.Design.Contracts
{
    internal interface IPreviewGetTextResult
    {
        bool IsSuccess { get; }

        NScrapingMethod ScrapingMethod { get; }

        IScrapingOptions Options { get; }
    }
}
