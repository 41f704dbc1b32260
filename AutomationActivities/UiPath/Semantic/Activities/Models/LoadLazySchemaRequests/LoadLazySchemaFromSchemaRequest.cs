/*
 * Requests loading a lazy schema against a given destination schema.
 */
namespace UiPath.Semantic.Activities.Models.LoadLazySchemaRequests;

internal class LoadLazySchemaFromSchemaRequest : BaseLoadLazySchemaRequest
{
    public Schema DestinationSchema { get; init; }
}
