namespace UiPath.UIAutomationNext.Activities.Design.Models;

/// <summary>
/// One token of an expression, in the order it appears, as the tokenizer hands it to the editors.
/// </summary>
internal class TokenModel
{
}
