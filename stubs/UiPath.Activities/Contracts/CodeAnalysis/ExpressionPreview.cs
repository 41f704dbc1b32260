// Stand-in for UiPath.Activities.Contracts.CodeAnalysis.ExpressionPreview of the design host: what
// the host shows instead of an expression's text, and its icon.
namespace UiPath.Activities.Contracts.CodeAnalysis
{
    public abstract class ExpressionPreview
    {
        public abstract string Preview { get; set; }

        public abstract string IconBrushUri { get; set; }
    }
}
