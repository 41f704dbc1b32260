using UiPath.UIAutomationNext.Contracts;
using UiPath.UIAutomationNext.Enums;

namespace UiPath.UIAutomationNext.Models;

/// <summary>
/// A selector searched fuzzily below a parent node, at most MaxResults matches.
/// </summary>
internal class FuzzySelectorData : IFuzzySelectorData
{
    public string Selector { get; set; }

    public double Accuracy { get; set; }

    public int MaxResults { get; set; }

    public string Text { get; set; }

    public GetTextMethod TextMethod { get; set; }

    /// <summary>
    /// The target whose selector this is, when it is one.
    /// </summary>
    public ITarget Owner { get; set; }
}
