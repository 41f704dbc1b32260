/*
 * Highlight switches that all default to true. GeneralSettings overrides Enabled and ElementType
 * to false for its default instance.
 */
namespace UiPath.Semantic.Activities.Models;
internal class HighlightSettings
{
    public bool Enabled { get; set; } = true;
    public bool Targets { get; set; } = true;
    public bool Texts { get; set; } = true;
    public bool Containers { get; set; } = true;
    public bool ElementType { get; set; } = true;
}
