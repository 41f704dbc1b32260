/*
 * Field kinds with fixed numbers; 8 is skipped and Table is 9.
 */
namespace UiPath.DocumentProcessing.Contracts.Taxonomy;

internal enum FieldType
{
    Text = 0,
    Number = 1,
    Date = 2,
    Name = 3,
    Address = 4,
    Keyword = 5,
    Set = 6,
    Boolean = 7,
    Table = 9,
    Internal = 10
}
