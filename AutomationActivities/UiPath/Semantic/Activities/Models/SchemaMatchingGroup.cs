/*
 * Carries the inputs for recovering a failed schema matching, including the groups, a cache of
 * group identifiers and the index of the failing group. SchemaMatchingGroup bundles mapping
 * elements under an identifier and a group type.
 */
using System.Collections.Generic;

namespace UiPath.Semantic.Activities.Models;

internal class RecoverSchemaMatchingRequest
{
    public ExecuteSchemaRequest SchemaRequest { get; init; }
    public SchemaMatchingGroup[] Groups { get; init; }
    public HashSet<string> RecoveredGroupCache { get; init; }
    public bool HasBrowserNavigated { get; init; }
    public int FailedGroupIndex { get; init; }
}

internal class SchemaMatchingGroup
{
    public SchemaMatchingGroup(string identifier, SchemaMatchingGroupType type, IEnumerable<SchemaMatchingElement> elements)
    {
        Identifier = identifier;
        Type = type;
        // The sequence is stored as passed, so a deferred query is re-evaluated each time Elements
        // is enumerated.
        Elements = elements;
    }

    public string Identifier { get; }
    public SchemaMatchingGroupType Type { get; }
    public IEnumerable<SchemaMatchingElement> Elements { get; }

    public override string ToString() => $"Identifier={Identifier}, Type={Type}";
}
