/*
 * Classifies a search result as default or as a geometry mismatch, the only non-default kind.
 */
using UiPath.UIAutomationNext.Activities.Services.RuntimeAnalyze.Contracts.Models;
using UiPath.UIAutomationNext.Exceptions;
using UiPath.UIAutomationNext.Services;

namespace UiPath.UIAutomationNext.Activities.Services.RuntimeAnalyze.Models;

public enum SearchResultType
{
    Default,
    GeometryMismatch
}
