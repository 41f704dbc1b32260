// Stand-in for UiPath.Activities.Contracts.CodeAnalysis.ExpressionPreviewProvider of the design host:
// a package's way to show some expressions in a shorter form; null leaves the expression as it is.
namespace UiPath.Activities.Contracts.CodeAnalysis
{
    public abstract class ExpressionPreviewProvider
    {
        public abstract ExpressionPreview GetPreviewFor(UiPathExpression expression);
    }
}
