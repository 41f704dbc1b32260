/*
 * Checks whether any analyzer statistics entry comes from an alternative-target strategy. The set
 * of such strategy ids is built once, by reflection over StrategyIdentifiers, and then cached in a
 * static field.
 */
using System.Reflection;
using UiPath.UIAutomationNext.Activities.Services.RuntimeAnalyze.Strategies;

namespace UiPath.UIAutomationNext.Activities.Services.RuntimeAnalyze.Extensions;

internal static class AnalysisResultExtensions
{
    /// <summary>
    /// Stays null until the first call, then holds every public static string field of
    /// StrategyIdentifiers whose StrategyInformation attribute marks it as an alternative target.
    /// </summary>
    private static HashSet<string>? s_alternativeTargetStrategyIDs;

    /// <summary>
    /// Returns true if any runtime analysis enhancement strategy
    /// for alternative target recovery paradigm was executed.
    /// </summary>
    public static bool AlternativeTargetsStrategiesRan(this AnalysisResult result)
    {
        if (s_alternativeTargetStrategyIDs is null)
        {
            FillAlternativeStrategyIDs();
        }
        
        // Entries with a null or empty Id are skipped, and one matching entry is enough to return
        // true.
        return result.AnalyzersStatistics
            .Where(s => !string.IsNullOrEmpty(s.Id))
            .Any(s => s_alternativeTargetStrategyIDs?.Contains(s.Id) == true);
    }
    
    private static void FillAlternativeStrategyIDs()
    {
        var strategyIDFields = typeof(StrategyIdentifiers).GetFields(System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.Static);

        HashSet<string> resultIDs = [];

        foreach (var field in strategyIDFields)
        {
            var strategyInfo = field.GetCustomAttribute<StrategyInformationAttribute>();

            // Fields without the attribute, or with IsAlternativeTarget false, are left out.
            if (strategyInfo?.IsAlternativeTarget != true)
            {
                continue;
            }

            // GetValue(null) reads a static field's value, and non-string values become null and
            // are skipped.
            var id = field.GetValue(null) as string;
            
            if(id is not null)
                resultIDs.Add(id);
        }

        s_alternativeTargetStrategyIDs = resultIDs;
    }
}
