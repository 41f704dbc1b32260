/*
 * Holds a schema-matching result (source keys, source document identifiers, queries, target keys
 * and key-to-key mappings) and compares it with another instance. Each comparison first calls
 * EnsureCache on both sides. That builds lowercased copies of the key arrays, plus their sets and
 * hashes, once per instance. The comparison methods then read only those cached fields, so letter
 * case in the public arrays does not change results. The full-mapping flags are worked out in the
 * same pass from Mappings.
 */
using Newtonsoft.Json;
using UiPath.Semantic.Activities.Extensions;
using UiPath.UIAutomationNext.Extensions;

namespace UiPath.Semantic.Activities.Models;

internal class SchemaMatchingPersistence
{
    public string[]? SourceKeys { get; init; }
        
    /// <summary>
    /// Read and written in JSON under the name SourceInferredKeys rather than the property name.
    /// </summary>
    [JsonProperty("SourceInferredKeys")]
    public string[]? SourceDocumentIdentifiers { get; init; }
        
    public string[]? Queries { get; init; }
        
    public string[]? TargetKeys { get; init; }

    public Models.SchemaMatchingElementPersistence[] Mappings { get; init; } = Array.Empty<Models.SchemaMatchingElementPersistence>();
        
    /// <summary>
    /// Excluded from JSON serialization, unlike DetectionTypePairs.
    /// </summary>
    [JsonIgnore]
    public Models.DetectionTypeDataPair? DetectionData { get; set; }
    /// <summary>
    /// Mini dump of the IA results we ran schema match with. It's just identifier + docType for each IA.
    /// </summary>
    public List<Models.DetectionTypeDataPair>? DetectionTypePairs{ get; set; }

    /// <summary>
    /// Set on the first EnsureCache call and never cleared, so the cached fields below keep the key
    /// arrays and Mappings as they were at the first comparison.
    /// </summary>
    private bool _isCached;
    private int? _sourceKeysHash;
    private int? _targetKeysHash;
    private string[]? _sourceDocumentIdentifiers;
    private string[]? _sourceKeys;
    private string[]? _targetKeys;
    private ISet<string>? _sourceDocumentIdentifiersSet;
    private ISet<string>? _sourceKeysSet;
    private ISet<string>? _targetKeysSet;
    private bool _isTargetFullyMapped;
    private bool _isSourceFullyMapped;

    public bool SameSchemasByKeys(SchemaMatchingPersistence persistence)
    {
        return IsSameSourceByKeys(persistence) && IsSameTargetByKeys(persistence);
    }

    public bool IsSameSourceByKeys(SchemaMatchingPersistence persistence)
    {
        EnsureCache(persistence);

        // Differing hashes reject at once; the equal length plus membership of each own key in the
        // other's set then confirms the match.
        return _sourceKeysHash == persistence._sourceKeysHash &&
               _sourceKeys!.Length == persistence._sourceKeys!.Length &&
               _sourceKeys.All(persistence._sourceKeysSet!.Contains);
    }

    public bool IsSameTargetByKeys(SchemaMatchingPersistence persistence)
    {
        EnsureCache(persistence);

        return _targetKeysHash == persistence._targetKeysHash &&
               _targetKeys!.Length == persistence._targetKeys!.Length &&
               _targetKeys.All(persistence._targetKeysSet!.Contains);
    }

    public bool IsSourceSubsetOf(SchemaMatchingPersistence persistence)
    {
        EnsureCache(persistence);
            
        // Order and counts are ignored; an empty source key list is a subset of anything.
        return _sourceKeys!.All(s => persistence._sourceKeysSet!.Contains(s));
    }
        
    public bool IsTargetSubsetOf(SchemaMatchingPersistence persistence)
    {
        EnsureCache(persistence);
            
        return _targetKeys!.All(s => persistence._targetKeysSet!.Contains(s));
    }

    public double GetSourceKeysSimilarityScore(SchemaMatchingPersistence persistence)
    {
        EnsureCache(persistence);

        // Counts the other's keys found in this set and divides by the shorter length. For
        // example, this [a,b,c] and other [b,c,d,e] give 2 / 3 ≈ 0.67; either side empty gives 0.
        var sameElementsOrder = persistence._sourceKeys!.Count(_sourceKeysSet!.Contains);
        var minLength = Math.Min(_sourceKeys!.Length, persistence._sourceKeys!.Length);

        return minLength is 0 ? 0 : (double) sameElementsOrder / (double) minLength;
    }

    public double GetSourceDocumentIdentifiersSimilarityScore(SchemaMatchingPersistence persistence)
    {
        EnsureCache(persistence);

        var sameElementsOrder = persistence._sourceDocumentIdentifiers!.Count(_sourceDocumentIdentifiersSet!.Contains);
        var minLength = Math.Min(_sourceDocumentIdentifiers!.Length, persistence._sourceDocumentIdentifiers!.Length);

        return minLength is 0 ? 0 : (double) sameElementsOrder / (double) minLength;
    }
        
    public double GetTargetKeysSimilarityScore(SchemaMatchingPersistence persistence)
    {
        EnsureCache(persistence);

        // Unlike the other scores, membership here is tested with an OrdinalIgnoreCase comparison,
        // on keys EnsureCache has already lowercased.
        var sameElementsOrder = persistence._targetKeys!.Count(s => _targetKeysSet!.Contains(s, StringComparison.OrdinalIgnoreCase));
        var minLength = Math.Min(_targetKeys!.Length, persistence._targetKeys!.Length);

        return minLength is 0 ? 0 : (double) sameElementsOrder / (double) minLength;
    }

    public int GetSchemaSameKeysCount(SchemaMatchingPersistence persistence)
    {
        EnsureCache(persistence);

        // Adds two directional counts: the other's target keys found in this target set plus the
        // other's source keys found in this source set, e.g. 3 + 2 = 5.
        return persistence._targetKeys!.Count(_targetKeysSet!.Contains) +
               persistence._sourceKeys!.Count(_sourceKeysSet!.Contains);
    }

    public bool IsTargetFullyMapped()
    {
        EnsureCache();
            
        return _isTargetFullyMapped;
    }

    public bool IsSourceFullyMapped()
    {
        EnsureCache();
            
        return _isSourceFullyMapped;
    }

    private void EnsureCache(SchemaMatchingPersistence? other)
    {
        EnsureCache();
        // The other instance needs its cache too, because the comparisons read its private cached
        // fields directly.
        other?.EnsureCache();
    }

    private void EnsureCache()
    {
        if (_isCached)
        {
            return;
        }

        _isCached = true;

        // A null array becomes an empty array; null elements stay null after the lowercase
        // projection.
        _sourceDocumentIdentifiers = SourceDocumentIdentifiers?.Select(s => s?.ToLowerInvariant()).ToArray() ?? Array.Empty<string>();
        _sourceKeys = SourceKeys?.Select(s => s?.ToLowerInvariant()).ToArray() ?? Array.Empty<string>();
        _targetKeys = TargetKeys?.Select(s => s?.ToLowerInvariant()).ToArray() ?? Array.Empty<string>();
        _sourceDocumentIdentifiersSet = _sourceDocumentIdentifiers.ToSet();
        _sourceKeysSet = _sourceKeys.ToSet();
        _targetKeysSet = _targetKeys.ToSet();
        _sourceKeysHash = _sourceKeys.GetStringArrayHashCode();
        _targetKeysHash = _targetKeys.GetStringArrayHashCode();
        
        // Mapping keys are lowercased the same way so they line up with the cached key arrays.
        var targetKeysInMappings = Mappings.Select(m => m.TargetKey?.ToLowerInvariant()).ToSet();
        var sourceKeysInMappings = Mappings.Select(s => s.SourceKey?.ToLowerInvariant()).ToSet();

        // All over an empty key list yields true, so an instance with no target keys counts as
        // fully mapped.
        _isTargetFullyMapped = _targetKeys!.All(targetKeysInMappings.Contains);
        _isSourceFullyMapped = _sourceKeys!.All(sourceKeysInMappings.Contains);
    }
}
