/*
 * Reads polymorphic strategy configs with Newtonsoft.Json. The whole JSON object is loaded, and
 * its "Name" value selects a concrete subclass from a fixed table. The converter creates that
 * subclass with its parameterless constructor, and the serializer populates it from the same
 * object. Writing always throws, and CustomTypes exposes the lookup table to callers.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using UiPath.UIAutomationNext.Activities.Services.RuntimeAnalyze.Configs;
using UiPath.UIAutomationNext.Activities.Services.RuntimeAnalyze.Configs.Strategies;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace UiPath.UIAutomationNext.Activities.Services.RuntimeAnalyze;

internal class A4RConfigConverter : JsonConverter<A4RStrategyBaseConfig>
{
    /// <summary>
    /// Keys match case-insensitively, so "findtargetconfig" resolves FindTargetConfig. A config
    /// type with no entry here makes reading throw "Unknown config type".
    /// </summary>
    private static readonly Dictionary<string, Type> s_types = new(StringComparer.OrdinalIgnoreCase)
    {
        ["AppBehindOtherRecoveryConfig"] = typeof(AppBehindOtherRecoveryConfig),
        ["ApplicationIsMinimizedConfig"] = typeof(ApplicationIsMinimizedConfig),
        ["BrowserHtmlPopupConfig"] = typeof(BrowserHtmlPopupConfig),
        ["BrowserNativePopupConfig"] = typeof(BrowserNativePopupConfig),
        ["BrowserWaitForPageLoadRecoveryConfig"] = typeof(BrowserWaitForPageLoadRecoveryConfig),
        ["BrowserWaitForPageLoadStrategyConfig"] = typeof(BrowserWaitForPageLoadStrategyConfig),
        ["ClosePopupRecoveryConfig"] = typeof(ClosePopupRecoveryConfig),
        ["DesktopAppModalPopupConfig"] = typeof(DesktopAppModalPopupConfig),
        ["ExternalNormalAppCoversTargetConfig"] = typeof(ExternalNormalAppCoversTargetConfig),
        ["ExternalSystemUWPAppCoversTargetConfig"] = typeof(ExternalSystemUWPAppCoversTargetConfig),
        ["ExternalTopMostAppCoversTargetConfig"] = typeof(ExternalTopMostAppCoversTargetConfig),
        ["FindAlternativeAncestryTargetStrategyConfig"] = typeof(FindAlternativeAncestryTargetStrategyConfig),
        ["FindAlternativeComputerVisionTargetStrategyConfig"] = typeof(FindAlternativeComputerVisionTargetStrategyConfig),
        ["FindAlternativeDisappearedTargetStrategyConfig"] = typeof(FindAlternativeDisappearedTargetStrategyConfig),
        ["FindAlternativeFuzzyTargetStrategyConfig"] = typeof(FindAlternativeFuzzyTargetStrategyConfig),
        ["FindAlternativeMultipleNodesMatchTargetStrategyConfig"] = typeof(FindAlternativeMultipleNodesMatchTargetStrategyConfig),
        ["FindAlternativeResponsiveOrGeometricTargetStrategyConfig"] = typeof(FindAlternativeResponsiveOrGeometricTargetStrategyConfig),
        ["FindAlternativeSemanticTargetStrategyConfig"] = typeof(FindAlternativeSemanticTargetStrategyConfig),
        ["FindAlternativeStrictSelectorTargetStrategyConfig"] = typeof(FindAlternativeStrictSelectorTargetStrategyConfig),
        ["FindAlternativeTextAttributeTargetStrategyConfig"] = typeof(FindAlternativeTextAttributeTargetStrategyConfig),
        ["GenerateCloseMatchesStrategyConfig"] = typeof(GenerateCloseMatchesStrategyConfig),
        ["HandleTopMostWindowsRecoveryConfig"] = typeof(HandleTopMostWindowsRecoveryConfig),
        ["InternalPopupWindowCoversAppConfig"] = typeof(InternalPopupWindowCoversAppConfig),
        ["SapGuiScriptingConfigurationConfig"] = typeof(SapGuiScriptingConfigurationConfig),
        ["SystemUWPAppsRecoveryConfig"] = typeof(SystemUWPAppsRecoveryConfig),
        ["FindTargetConfig"] = typeof(FindTargetConfig),
        ["FindAlternativeOriginalTargetStrategyConfig"] = typeof(FindAlternativeOriginalTargetStrategyConfig),
    };

    public override A4RStrategyBaseConfig ReadJson(JsonReader reader, Type objectType, A4RStrategyBaseConfig existingValue, bool hasExistingValue, JsonSerializer serializer)
    {
        // Loading the full object lets "Name" be read wherever it appears among the properties,
        // before any typed binding happens.
        var jObject = JObject.Load(reader);

        var name = jObject["Name"]?.ToString();
        // A missing "Name" property gives null here and is rejected before the type lookup.
        if (name == null)
        {
            throw new JsonSerializationException("Missing name field");
        }

        if (!s_types.TryGetValue(name, out var type))
        {
            throw new JsonSerializationException("Unknown config type: " + name);
        }

        // Activator.CreateInstance needs a parameterless constructor on the mapped type, otherwise
        // it throws.
        var target = (A4RStrategyBaseConfig) Activator.CreateInstance(type)!;
        if (target == null)
        {
            throw new JsonSerializationException("Failed to create type: " + type.Name);
        }

        // The original reader has already consumed the object, so a fresh reader over the loaded
        // JObject supplies the tokens. Populate then fills the existing instance rather than
        // creating a new one, which avoids recursing into this converter.
        using var subReader = jObject.CreateReader();
        serializer.Populate(subReader, target);
        return target;
    }

    /// <summary>
    /// The converter keeps the default CanWrite, so serializing any strategy config through it
    /// raises NotSupportedException.
    /// </summary>
    public override void WriteJson(JsonWriter writer, A4RStrategyBaseConfig? value, JsonSerializer serializer)
    {
        throw new NotSupportedException("Writing strategy configs is not supported.");
    }

    /// <summary>
    /// Exposes the same dictionary as the lookup, typed as read-only.
    /// </summary>
    public static IReadOnlyDictionary<string, Type> CustomTypes => s_types;
}
