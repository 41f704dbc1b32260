/*
 * Copies one selector attribute view model into a serialisable object for the web editor, one
 * field at a time under the same names.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using UiPath.UIAutomationNext.Shared.Enums;
using UiPath.UIAutomationNext.Shared.PlatformWeb.Models;

namespace UiPath.UIAutomationNext.Shared.PlatformWeb.Communication.Commands.DTOs;

internal class SelectorAttributeDto
{
    public bool IsSelected { get; init; }
    public string Name { get; init; }
    public string MatchType { get; init; }
    public bool CanChangeMatchType { get; init; }
    public string Value { get; init; }
    public string LiveValue { get; init; }
    /// <summary>
    /// HasChanges and FuzzyLevel are nullable, so they can go out without any value.
    /// </summary>
    public bool? HasChanges { get; init; }
    public double? FuzzyLevel { get; init; }
    public string Tooltip { get; init; }

    /// <summary>
    /// MismatchType is written as its enum member name.
    /// </summary>
    [JsonConverter(typeof(StringEnumConverter))]
    public MismatchType MismatchType { get; init; }


    /// <summary>
    /// The attribute must be non-null. The copy is shallow: string values are shared with the view
    /// model, not duplicated.
    /// </summary>
    public static SelectorAttributeDto FromSelectorAttribute(SelectorAttributeViewModel attribute)
    {
        return new()
        {
            IsSelected = attribute.IsSelected,
            Name = attribute.Name,
            MatchType = attribute.MatchType,
            CanChangeMatchType = attribute.CanChangeMatchType,
            Value = attribute.Value,
            HasChanges = attribute.HasChanges,
            FuzzyLevel = attribute.FuzzyLevel,
            LiveValue = attribute.LiveValue,
            Tooltip = attribute.Tooltip,
            MismatchType = attribute.MismatchType
        };
    }
}
