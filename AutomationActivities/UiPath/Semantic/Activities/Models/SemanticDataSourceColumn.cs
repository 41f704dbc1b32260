/*
 * Supplies a data-source column built from a metadata string, UI nodes and column attributes. The
 * two getter methods return the settable Nodes and Attributes as they stand. ExtractedNodes starts
 * as an empty list.
 */
using UiPath.UIAutomationNext.Contracts;
using UiPath.UIAutomationNext.Models.ExtractData;

namespace UiPath.Semantic.Activities.Models;

internal class SemanticDataSourceColumn : IDataSourceColumn
{
    public string Metadata { get; set; }

    public IEnumerable<IUiNodeX> Nodes { get; set; }
        
    public IEnumerable<ColumnAttribute> Attributes { get; set; }

    public IEnumerable<IUiNodeX> ExtractedNodes { get; set; } = new List<IUiNodeX>();

    public IEnumerable<IUiNodeX> GetNodes()
    {
        return Nodes;
    }

    public IEnumerable<ColumnAttribute> GetAttributes()
    {
        return Attributes;
    }
}
