/*
 * Immutable request for one row of a schema matching. It keeps the matching, a row number and the
 * mappings, and Clone builds the same request for another row.
 */
namespace UiPath.Semantic.Activities.Models;

internal class GetRowRequest
{
    public GetRowRequest(SchemaMatching schemaMatching, int rowNumber, SchemaMatchingElement[] mappings)
    {
        SchemaMatching = schemaMatching;
        RowNumber = rowNumber;
        Mappings = mappings;
    }

    public SchemaMatching SchemaMatching { get; }
    public int RowNumber { get; }
    public SchemaMatchingElement[] Mappings { get; }

    public GetRowRequest Clone(int rowNumber)
    {
        // Passes the same SchemaMatching and Mappings references rather than copying them. For
        // example, Clone(2) yields a request that differs from this one only in RowNumber.
        return new GetRowRequest(SchemaMatching, rowNumber, Mappings);
    }
}
