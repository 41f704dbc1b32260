/*
 * Comparison kinds numbered from 1, so the default value 0 matches no member.
 */
namespace UiPath.DocumentProcessing.Contracts.Taxonomy;

internal enum ComparisonOperator
{
    Equals = 1,
    NotEquals = 2,
    Greater = 3,
    Less = 4,
    GreaterOrEqual = 5,
    LessOrEqual = 6
}
