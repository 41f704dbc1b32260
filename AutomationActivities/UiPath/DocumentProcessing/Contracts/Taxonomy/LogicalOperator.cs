/*
 * Combines conditions by AND or OR, numbered from 1, so 0 names neither.
 */
namespace UiPath.DocumentProcessing.Contracts.Taxonomy;

internal enum LogicalOperator
{
    AND = 1,
    OR = 2
}
