/*
 * Holds the ordered cells of one table row and lets a single column be dropped from it by key.
 */
using System.Collections.Generic;
using System.Linq;
using UiPath.Semantic.Activities.Extensions;

namespace UiPath.Semantic.Activities.Models;

internal class SchemaElementRow
{
    private readonly List<SchemaElementCell> _elements;

    public SchemaElementRow(IEnumerable<SchemaElementCell> elements)
    {
        // The input is passed through FormatElements and cast back to cells. Cast throws if
        // anything returned is not a SchemaElementCell.
        _elements = elements.FormatElements().Cast<SchemaElementCell>().ToList();
    }

    public IEnumerable<SchemaElementCell> Elements => _elements;

    public void Remove(string columnName)
    {
        // Only the first cell with a matching key is removed. A missing key leaves the row
        // unchanged.
        SchemaElementCell element = _elements.FirstOrDefault(e => e.Key == columnName);
        if (element != null)
            _elements.Remove(element);
    }
}
