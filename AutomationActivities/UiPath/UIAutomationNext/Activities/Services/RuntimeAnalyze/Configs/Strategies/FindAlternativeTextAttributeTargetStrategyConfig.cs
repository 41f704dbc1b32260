/*
 * Configures which node attributes count as text when searching for an alternative target, keyed
 * by UI tag, and which text-reading method each attribute maps to.
 */
using System.Collections.Generic;
using Newtonsoft.Json;
using UiPath.UIAutomationNext.Enums;
using UiPath.UIAutomationNext.Contracts;
using UiPath.UIAutomationNext.Models;

namespace UiPath.UIAutomationNext.Activities.Services.RuntimeAnalyze.Configs.Strategies;

internal record FindAlternativeTextAttributeTargetStrategyConfig : A4RStrategyBaseConfig
{
    /// <summary>
    /// Replace makes Newtonsoft.Json swap in a deserialized dictionary whole instead of adding
    /// entries to the default, so a configured value drops every default entry.
    /// </summary>
    [JsonProperty(ObjectCreationHandling = ObjectCreationHandling.Replace)]
    public IReadOnlyDictionary<string, string> SimpleTextAttributes { get; init; } = new Dictionary<string, string>
    {
        { "placeholder", UiNodeAttribute.HtmlPlaceholder.AttributeName },
    };

    /// <summary>
    /// Keys are UI tag names and values are the text attribute names checked for that tag, for
    /// example "java" checks "name" and "virtualname".
    /// </summary>
    [JsonProperty(ObjectCreationHandling = ObjectCreationHandling.Replace)]
    public IReadOnlyDictionary<string, HashSet<string>> TagToTextAttributes { get; init; } = new Dictionary<string, HashSet<string>>
    {
        { "ctrl", new HashSet<string>() { "text" } },
        { "webctrl", new HashSet<string>() { "visibleinnertext", "innertext", "aaname", "placeholder" } },
        { "java", new HashSet<string>() { "name", "virtualname" } },
    };

    /// <summary>
    /// Maps an attribute name to the GetTextMethod used to read it, for example "aaname" to
    /// AccessibilityAPI.
    /// </summary>
    [JsonProperty(ObjectCreationHandling = ObjectCreationHandling.Replace)]
    public IReadOnlyDictionary<string, GetTextMethod> TextMethodToAttributeMapping { get; init; } = new Dictionary<string, GetTextMethod>
    {
        { "text", GetTextMethod.TextAttribute },
        { "innertext", GetTextMethod.InnerText },
        { "aaname", GetTextMethod.AccessibilityAPI },
        { "fulltext", GetTextMethod.FullText },
        { "native", GetTextMethod.Native },
    };
}
