/*
 * Finds the strategy config whose name matches the type name of T, ignoring case. The analysis
 * strategies are searched first, then the recovery strategies. If neither holds a match, a new
 * default instance of T is returned.
 */
using System;
using System.Linq;
using UiPath.UIAutomationNext.Activities.Services.RuntimeAnalyze.Configs;

namespace UiPath.UIAutomationNext.Activities.Extensions;

internal static class AiRobotConfigurationExtensions
{
    public static T GetStrategyConfig<T>(this AiRobotConfiguration config) where T : A4RStrategyBaseConfig, new()
    {
        return config.GetStrategyConfig<T>(typeof(T).Name);
    }

    private static T GetStrategyConfig<T>(this AiRobotConfiguration config, string key) where T : A4RStrategyBaseConfig, new()
    {
        var result = GetStrategy<T>(config.AnalysisConfig.StrategyConfigs, key);
        if (result is null)
        {
            result = GetStrategy<T>(config.RecoveryConfig.StrategyConfigs, key);
            if (result is null)
            {
                result = new T();
            }
        }

        return result;
    }

    private static T GetStrategy<T>(System.Collections.Generic.IEnumerable<A4RStrategyBaseConfig> strategies, string key) where T : A4RStrategyBaseConfig
    {
        // Only the first entry with a matching name is considered. If that entry is not a T, the
        // 'as' cast yields null and the search moves on to the next list.
        return strategies.FirstOrDefault(e => string.Compare(e.Name, key, StringComparison.InvariantCultureIgnoreCase) == 0) as T;
    }
}
