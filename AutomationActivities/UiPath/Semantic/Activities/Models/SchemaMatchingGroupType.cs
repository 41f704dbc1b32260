/*
 * How schema matching groups elements: none, table or date/time.
 */
namespace UiPath.Semantic.Activities.Models;

internal enum SchemaMatchingGroupType
{
    None = 0,
    Table,
    DateTime
}
