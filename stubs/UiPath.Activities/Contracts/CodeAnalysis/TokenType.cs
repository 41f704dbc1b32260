// Stand-in for UiPath.Activities.Contracts.CodeAnalysis.TokenType of the design host: the kinds of
// token that the host splits an expression into (the kinds that the designers read).
namespace UiPath.Activities.Contracts.CodeAnalysis
{
    public enum TokenType
    {
        ConstantString,
        Dot,
    }
}
