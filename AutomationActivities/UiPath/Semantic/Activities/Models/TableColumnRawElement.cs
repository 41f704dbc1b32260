using System.Drawing;
using UiPath.UIAutomationNext.Enums;

namespace UiPath.Semantic.Activities.Models;

/// <summary>
/// Stands for a table's column where a cell has no element of its own: the column's name is its
/// text, and it has no place on the screen.
/// </summary>
internal class TableColumnRawElement : IRawElement
{
    public TableColumnRawElement(string columnName)
    {
        ColumnName = columnName;
    }

    public string ColumnName { get; }

    public string Text => ColumnName;

    public UIElementType ElementType => UIElementType.Cell;

    public Rectangle Area => Rectangle.Empty;
}
