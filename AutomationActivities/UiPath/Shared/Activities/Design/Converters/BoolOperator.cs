/*
 * Names the two ways to combine boolean values: And and Or.
 */
namespace UiPath.Shared.Activities.Design.Converters
{
    internal enum BoolOperator
    {
        And,
        Or,
    }
}
