// Stand-in for UiPath.Activities.Contracts.Services.ExternalExpressionTool of the design host: a tool
// window that a package opens to build an expression.
namespace UiPath.Activities.Contracts.Services
{
    public class ExternalExpressionTool
    {
    }
}
