/*
 * Declares a preview window whose Show call returns an IPreviewGetTextResult, together with a
 * predicate over NScrapingMethod values.
 */
using System;
using System.Windows;
using UiPath.UIAutomationNext.Activities.Design.Contracts;
using UiPath.UIAutomationNext.Enums;

namespace UiPath.UIAutomationNext.Activities.Design.ViewModels.Contracts
{
    internal interface IPreviewGetTextViewModel
    {
        IPreviewGetTextResult Show();
        Func<NScrapingMethod, bool> ScrapingMethodFilter { get; }
    }
}
