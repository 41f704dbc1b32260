/*
 * Maps semantic features to an operation consumption code and a header name, and maps selection
 * activity types to features.
 */
using UiPath.Semantic.Activities.Attributes;
using UiPath.Semantic.Activities.Enums;
using UiPath.UIAutomationNext.Enums;
using UiPath.UIAutomationNext.Contracts;
using UiPath.Shared.Extensions;

namespace UiPath.Semantic.Activities.Extensions;

internal static class SemanticFeaturesExtensions
{
    /// <summary>
    /// The code comes from an AIUnitConsumptionCodeAttribute on the enum member; a member without
    /// the attribute gives null.
    /// </summary>
    public static string? ToOperationType(this SemanticFeature feature)
    {
        if (!feature.TryGetAttribute<AIUnitConsumptionCodeAttribute>(out var attribute))
            return null;
        
        return attribute.ConsumptionCode;
    }
    
    /// <summary>
    /// Only four features have a header name; every other value, None included, gives null.
    /// </summary>
    public static string? ToHeaderValue(this SemanticFeature feature) =>
        feature switch
        {
            SemanticFeature.SetValue => "SetValue",
            SemanticFeature.FillForm => "FillForm",
            SemanticFeature.ExtractFormData => "ExtractFormData",
            SemanticFeature.ClosePopup => "ClosePopup",
            _ => null,
        };

    /// <summary>
    /// Only AutomationSetValue maps to a feature; every other activity type becomes None.
    /// </summary>
    public static SemanticFeature ToSemanticFeature(this SelectionActivityType activityType) => 
        activityType switch
        {
            SelectionActivityType.AutomationSetValue => SemanticFeature.SetValue,
            _ => SemanticFeature.None
        };
}
