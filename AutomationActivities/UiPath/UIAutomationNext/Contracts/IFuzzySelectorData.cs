using UiPath.UIAutomationNext.Enums;

namespace UiPath.UIAutomationNext.Contracts;

/// <summary>
/// A selector searched fuzzily: the score a match has to reach and the text it is compared with.
/// </summary>
internal interface IFuzzySelectorData : ISelectorData
{
    double Accuracy { get; }

    string Text { get; }

    GetTextMethod TextMethod { get; }
}
