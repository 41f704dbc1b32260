/*
 * Maps enum expression text to a nullable integer, and enum literals back to expression text.
 */
namespace UiPath.Shared.Activities.Design.Services.Interfaces
{
    public interface IEnumService
    {
        int? ParseExpression(System.Type enumType, string expressionText);
        string GetExpressionTextFromLiteral(System.Type enumType, object literal);
    }
}
