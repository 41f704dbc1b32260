/*
 * Where an input value came from: DOM, pattern, framework or enrichment.
 */
namespace UiPath.Semantic.Activities.Models;

internal enum InputValueSource
{
    Dom,
    Pattern,
    Framework,
    Enrichment
}
