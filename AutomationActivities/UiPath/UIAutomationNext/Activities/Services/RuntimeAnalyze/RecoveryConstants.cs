/*
 * Holds shared recovery values: an Escape key sequence, a list of node attributes to read text
 * from, and request headers.
 */
using System.Collections.Generic;
using UiPath.UIAutomationNext.Contracts;
using UiPath.UIAutomationNext.Models;

namespace UiPath.UIAutomationNext.Activities.Services.RuntimeAnalyze;

internal static class RecoveryConstants
{
    /// <summary>
    /// Key-sequence text for a single Escape press.
    /// </summary>
    public const string EscapeKey = "[k(esc)]";

    /// <summary>
    /// The last entry adds a custom attribute by name through UiNodeAttribute.From.
    /// </summary>
    public static readonly IReadOnlyList<string> TextAttributes = new List<string>
    {
        UiNodeAttribute.Text,
        UiNodeAttribute.FullText,
        UiNodeAttribute.HtmlVisibleInnerText,
        UiNodeAttribute.InnerText,
        UiNodeAttribute.ActiveAccessibilityName,
        UiNodeAttribute.From("native")
    };

    /// <summary>
    /// HTTP headers that name the calling feature and consumer on outgoing requests.
    /// </summary>
    public static readonly IReadOnlyDictionary<string, string> SemanticHeaders = new Dictionary<string, string>
    {
        ["X-UIPATH-SEMANTIC-FEATURE"] = "UiPath.HealingAgent",
        ["X-UIPATH-SEMANTIC-CONSUMER"] = "healing-agent"
    };
}
