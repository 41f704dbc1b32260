/*
 * Tells whether a filter operator needs a comparison value. Every operator does except IsEmpty and
 * IsNotEmpty, which GetPredicate applies without one.
 */
namespace UiPath.UIAutomationNext.Activities.Models
{
    static class StringFilterOperatorExtensions
    {
        internal static bool RequiresSecondOperand(this StringFilterOperator filterOperator)
        {
            return filterOperator != StringFilterOperator.IsEmpty
                   && filterOperator != StringFilterOperator.IsNotEmpty;
        }
    }
}
