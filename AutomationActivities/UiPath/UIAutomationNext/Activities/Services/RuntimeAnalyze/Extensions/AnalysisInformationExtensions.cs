/*
 * Points each detection's Parent back at its owning AnalysisInformation. This does nothing when
 * the information or its detection list is null.
 */
using UiPath.UIAutomationNext.Activities.Services.RuntimeAnalyze.Models;
using UiPath.UIAutomationNext.Extensions;

namespace UiPath.UIAutomationNext.Activities.Services.RuntimeAnalyze.Extensions;

internal static class AnalysisInformationExtensions
{
    public static void SetDetectionsParent(this AnalysisInformation? analysisInformation)
    {
        analysisInformation?
            .Detections?
            .ForEach(d => d.Parent = analysisInformation);
    }
}
