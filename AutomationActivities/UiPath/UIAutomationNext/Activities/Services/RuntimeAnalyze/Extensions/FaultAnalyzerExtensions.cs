using System.Reflection;
using System.Runtime.InteropServices;
using UiPath.UIAutomationNext.Activities.Services.RuntimeAnalyze.Contracts;

namespace UiPath.UIAutomationNext.Activities.Services.RuntimeAnalyze.Extensions;

internal static class FaultAnalyzerExtensions
{
    public static string? GetFaultAnalyzerId(this Type analyzerType)
    {
        // The GUID comes from GuidAttribute, inherited attributes included; analyzers without one
        // yield null.
        var attribute = analyzerType.GetCustomAttribute<GuidAttribute>(true);
        return attribute?.Value;
    }

    /// <summary>
    /// Returns GUID string for fault analyzer, this ID is used in telemetry and analyzers
    /// </summary>
    /// <param name="analyzer">Fault analyzer</param>
    /// <returns>GUID or null if analyzer is not public (hardcoded)</returns>
    public static string? GetId(this IFaultAnalyzer? analyzer) => analyzer?.GetType().GetFaultAnalyzerId();
}
