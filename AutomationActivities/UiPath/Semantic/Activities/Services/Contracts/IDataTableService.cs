/*
 * Declares asynchronous conversion of a SchemaMatching into an array of System.Data DataTables.
 */
using System.Data;
using UiPath.Semantic.Activities.Models;

namespace UiPath.Semantic.Activities.Services.Contracts;

internal interface IDataTableService
{
    Task<DataTable[]> GetDataTablesFromSchemaMatching(SchemaMatching matching, CancellationToken token);
}
