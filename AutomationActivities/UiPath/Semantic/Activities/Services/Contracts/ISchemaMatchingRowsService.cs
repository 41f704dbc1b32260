using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Microsoft.VisualBasic;
using UiPath.Semantic.Activities.Extensions;
using UiPath.Semantic.Activities.Models;

namespace UiPath.Semantic.Activities.Services.Contracts;

internal interface ISchemaMatchingRowsService
{
    /// <summary>
    /// Takes a request and a cancellation token and returns the matching elements for a row.
    /// </summary>
    Task<SchemaMatchingElement[]> GetRowAsync(GetRowRequest request, CancellationToken token);
}
