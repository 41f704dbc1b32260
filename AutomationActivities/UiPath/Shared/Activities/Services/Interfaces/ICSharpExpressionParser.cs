using Microsoft.CSharp.Activities;

namespace UiPath.Shared.Activities.Services.Interfaces
{
    /// <summary>
    /// Reads the plain text of a C# string expression that is a single literal.
    /// </summary>
    internal interface ICSharpExpressionParser
    {
        bool TryGetStringLiteral(CSharpValue<string> value, out string text);
    }
}
