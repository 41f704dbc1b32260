/*
 * Record extending A4RStrategyBaseConfig with a default set of four text attribute names, taken
 * from UiNodeAttribute through the static using.
 */
using System.Collections.Generic;
using UiPath.UIAutomationNext.API.Models;
using UiPath.UIAutomationNext.Enums;
using UiPath.UIAutomationNext.Models;
using static UiPath.UIAutomationNext.Contracts.UiNodeAttribute;

namespace UiPath.UIAutomationNext.Activities.Services.RuntimeAnalyze.Configs.Strategies;
record FindAlternativeFuzzyTargetStrategyConfig : A4RStrategyBaseConfig
{
    /// <summary>
    /// A set given in an initializer replaces these four names instead of adding to them, and a
    /// with-copy shares this same HashSet instance.
    /// </summary>
    public HashSet<string> TextAttributes { get; init; } = new()
    {
        Text.AttributeName,
        HtmlVisibleInnerText.AttributeName,
        ActiveAccessibilityName.AttributeName,
        InnerText.AttributeName,
    };
}
