using System.Collections.Generic;
using System.Linq;
using UiPath.UIAutomationNext.Contracts;

namespace UiPath.UIAutomationNext.Models.ExtractData;

/// <summary>
/// A column of the source table as the user picks it in the extraction wizard: the elements
/// indicated for it and the attributes read from them, each under the name of its output column.
/// </summary>
internal class DataSourceColumn : IDataSourceColumn
{
    public List<ITargetDescriptorElement> SourceTargets { get; } = new List<ITargetDescriptorElement>();

    public HashSet<ColumnAttribute> Attributes { get; } = new HashSet<ColumnAttribute>();

    public IEnumerable<IUiNodeX> GetNodes() => SourceTargets.Select(target => target.NodeX);

    public IEnumerable<ColumnAttribute> GetAttributes() => Attributes;
}
