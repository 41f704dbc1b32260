using System.Collections.Generic;
using System.Text.RegularExpressions;
using UiPath.UIAutomationNext.Models;

namespace UiPath.UIAutomationNext.Activities.Design.ViewModels.ExtractData;

using UiPath.UIAutomationNext.Properties;
using UiPath.UIAutomationNext.Contracts;

/// <summary>
/// View model which encapsulates information about a particular HTML tag attribute.
/// </summary>
internal class AttributeEntry
{
    /// <summary>
    /// Only these four attributes are known. DisplayName, Tooltip and Suffix return empty strings
    /// for any other attribute, and Alt and FullText have no suffix.
    /// </summary>
    private static readonly Dictionary<UiNodeAttribute, (string Tooltip, string Display, string Suffix)>
        s_attributesDefinitions =
            new Dictionary<UiNodeAttribute, (string, string, string)>()
            {
                { UiNodeAttribute.Src, (UiPath_UIAutomationNext.AttributeSrcTooltip, "src", " Src") },
                { UiNodeAttribute.Alt, (UiPath_UIAutomationNext.AttributeAltTooltip, "alt", string.Empty) },
                { UiNodeAttribute.FullText, (UiPath_UIAutomationNext.AttributeTextTooltip, "text", string.Empty) },
                { UiNodeAttribute.HRef, (UiPath_UIAutomationNext.AttributeUrlTooltip, "URL", " Url") }
            };

    /// <summary>
    /// Initializes a new instance of the <see cref="AttributeEntry"/> class.
    /// </summary>
    public AttributeEntry(UiNodeAttribute attribute, string value, bool isEnabled)
    {
        Attribute = attribute;
        Value = value;
        // Attribute and Value are fixed at construction; only IsEnabled can change afterwards.
        IsEnabled = isEnabled;
    }

    /// <summary>
    /// Gets the <see cref="UiNodeAttribute"/>.
    /// </summary>
    public UiNodeAttribute Attribute { get; }

    /// <summary>
    /// Gets the attribute value.
    /// </summary>
    public string Value { get; }

    /// <summary>
    /// Gets or sets a boolean value indicating if the attribute is automatically or manual selected.
    /// </summary>
    public bool IsEnabled { get; set; }

    /// <summary>
    /// Gets attribute value pretty printed.
    /// </summary>
    public string Preview
    {
        get
        {
            var attributeValue = Value ?? string.Empty;
            // A null value previews as empty. Each run of whitespace becomes one space without
            // trimming, so "a\n\t b " gives "a b ".
            return Regex.Replace(attributeValue, @"\s+", " ");
        }
    }

    /// <summary>
    /// Gets the attribute name.
    /// </summary>
    public string DisplayName
        => s_attributesDefinitions.TryGetValue(Attribute, out var attributeDefinition) ? attributeDefinition.Display : string.Empty;

    /// <summary>
    /// Gets the attribute tooltip.
    /// </summary>
    public string Tooltip
        => s_attributesDefinitions.TryGetValue(Attribute, out var attributeDefinition) ? attributeDefinition.Tooltip : string.Empty;

    /// <summary>
    /// Gets the attribute suffix.
    /// </summary>
    public static string Suffix(UiNodeAttribute attr)
        => s_attributesDefinitions.TryGetValue(attr, out var attributeDefinition) ? attributeDefinition.Suffix : string.Empty;
}
