using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UiPath.UIAutomationNext.Contracts;

namespace UiPath.UIAutomationNext.Activities.Design.ViewModels;

/// <summary>
/// Telemetry of the attribute that a Get Attribute activity reads. Only the attributes known by
/// name are told; any other name may be the user's own and is not sent.
/// </summary>
internal class GetAttributeUsedValueEvent
{
    private static readonly Lazy<HashSet<string>> s_knownAttributes = new(() => new HashSet<string>(
        typeof(UiNodeAttribute).GetFields(BindingFlags.Public | BindingFlags.Static)
            .Where(f => f.FieldType == typeof(UiNodeAttribute))
            .Select(f => ((UiNodeAttribute)f.GetValue(null)).AttributeName),
        StringComparer.OrdinalIgnoreCase));

    public string Attribute { get; set; }

    /// <summary>
    /// The event of a known attribute; null for any other name.
    /// </summary>
    public static GetAttributeUsedValueEvent From(string attribute)
    {
        return attribute != null && s_knownAttributes.Value.Contains(attribute)
            ? new GetAttributeUsedValueEvent { Attribute = attribute }
            : null;
    }
}
