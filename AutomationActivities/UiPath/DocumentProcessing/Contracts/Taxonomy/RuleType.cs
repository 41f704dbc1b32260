/*
 * Rule kinds numbered in bands: 10, 20, a run from 30 to 37 for pattern-style checks, then 50 and
 * 60.
 */
namespace UiPath.DocumentProcessing.Contracts.Taxonomy;

internal enum RuleType
{
    Mandatory = 10,
    PossibleValues = 20,
    Regex = 30,
    StartsWith = 31,
    EndsWith = 32,
    FixedLength = 33,
    IsNumeric = 34,
    IsDate = 35,
    IsEmail = 36,
    Contains = 37,
    Expression = 50,
    TableExpression = 60
}
