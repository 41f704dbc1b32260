using System.Collections.Generic;

namespace UiPath.UIAutomationNext.Models;

/// <summary>
/// What the designer reports of an expression written into an activity: where it stands, what it
/// is made of and the application its selector names.
/// </summary>
internal class SemanticDataCore
{
    public string ActivityType { get; set; }

    public string PropertyName { get; set; }

    /// <summary>
    /// How many tokens of each type the expression holds.
    /// </summary>
    public Dictionary<string, int> TokenCounts { get; set; } = new();

    public int VariableCount { get; set; }

    /// <summary>
    /// The application of the selector, when the expression is one; else null.
    /// </summary>
    public string Application { get; set; }
}
