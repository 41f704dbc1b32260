/*
 * Date parts with None as the zero default and Other for anything else.
 */
namespace UiPath.Semantic.Activities.Enums;

internal enum DateTimeComponentType
{
    None,
    Year,
    Month,
    Day,
    Other
}
