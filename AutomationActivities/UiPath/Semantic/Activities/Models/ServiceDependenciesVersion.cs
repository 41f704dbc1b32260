/*
 * Records required schema-matching and value-matching service versions; Any sets both to "any".
 */
namespace UiPath.Semantic.Activities.Models;
internal class ServiceDependenciesVersion
{
    public string? SchemaMatching { get; set; }
    public string? ValueMatching { get; set; }

    public static readonly ServiceDependenciesVersion Any = new()
    {
        SchemaMatching = "any",
        ValueMatching = "any"
    };
}
