/*
 * Inputs for previewing get-text: the activity model item, target app, default scraping method and
 * options, and OCR engine data.
 */
using System.Activities.Presentation.Model;
using UiPath.UIAutomationNext.Contracts;
using UiPath.UIAutomationNext.Enums;
using UiPath.UIAutomationNext.Models;

namespace UiPath.UIAutomationNext.Activities.Design.Contracts
{
    internal interface IPreviewGetTextOptions
    {
        ModelItem ModelItem { get; }

        ITargetApp TargetApp { get; }

        NScrapingMethod DefaultScrapingMethod { get; }

        IScrapingOptions DefaultOptions { get; }

        OCREngineData OCREngine { get; }
    }
}
