/*
 * Holds element definitions and anchor data kept for DOM recovery; record equality compares the
 * two array references.
 */
using UiPath.Semantic.Activities.Services;

namespace UiPath.Semantic.Activities.Models;

internal record DOMRecoveryCache
{
    public ElementDefinition[] ElementDefinitions { get; init; }

    public ElementAnchorData[] ElementsAnchorData { get; init; }
}
