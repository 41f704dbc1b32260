/*
 * Declares a provider that returns an IDataExtractionService for DOM extraction.
 */
using UiPath.UIAutomationNext.Contracts;

namespace UiPath.Semantic.Activities.Services.Contracts;

internal interface IDOMDataExtractionProvider
{
    IDataExtractionService GetDataExtraction();
}
