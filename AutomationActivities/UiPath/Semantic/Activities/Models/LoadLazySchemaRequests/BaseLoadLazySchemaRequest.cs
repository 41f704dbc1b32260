/*
 * Base for requests that load a lazy schema, holding that schema.
 */
namespace UiPath.Semantic.Activities.Models.LoadLazySchemaRequests;

internal abstract class BaseLoadLazySchemaRequest
{
    public Schema LazySchema { get; init; }
}
