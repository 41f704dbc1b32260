/*
 * Bundles the indicated element data, the CV analysis type and an optional browser debugger scope
 * for one analysis request.
 */
using UiPath.UIAutomationNext.Models.CV;
using UiPath.UIAutomationNext.Contracts;

namespace UiPath.Semantic.Activities.Models;

internal record SemaCvAnalysisRequest
{
    public IndicateElementData IndicateElementData { get; init; }
    public CvAnalysisType AnalysisType { get; init; }
    public IBrowserDebuggerScope? DebuggerScope { get; init; }
}
