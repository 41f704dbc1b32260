/*
 * Groups the pattern rule collections, extra-attribute indexes, a root UI node and a session id
 * into one positional record.
 */
using UiPath.Semantic.Activities.Patterns;
using UiPath.UIAutomationNext.Contracts;

namespace UiPath.Semantic.Activities.Shared.Patterns.Contracts;

internal record ApplyPatternsOptions(
    IEnumerable<PatternsCollection> Rules,
    WebElementDataExtraAttributesIndexes ExtraAttributesIndexes, IUiNodeX RootNode, string SessionId);
