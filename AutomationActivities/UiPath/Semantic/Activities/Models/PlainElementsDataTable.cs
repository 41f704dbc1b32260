using System.Data;

namespace UiPath.Semantic.Activities.Models;

/// <summary>
/// The data table of a schema's plain fields, one column a field, told apart from the tables of
/// the schema's tables.
/// </summary>
internal class PlainElementsDataTable : DataTable
{
}
