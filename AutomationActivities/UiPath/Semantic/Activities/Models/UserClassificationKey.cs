/*
 * Builds a normalized key from target keys, source and target app identifiers and source document
 * identifiers, and decides whether two keys are similar. From normalizes each target key with
 * FormatKey, sorts the keys and joins them with commas, so the same keys in any order give an
 * equal string. IsSimilar first builds a lowercased set of document identifiers on both keys. It
 * then requires the three strings to be exactly equal before it compares how much the identifiers
 * overlap.
 */
using System.Text.Json;
using UiPath.UIAutomationNext.Extensions;

namespace UiPath.Semantic.Activities.Models;

internal class UserClassificationKey
{
    public string TargetKeys { get; init; }
    public string SourceAppIdentifier { get; init; }
    public string TargetAppIdentifier { get; init; }
    public string[] SourceDocumentIdentifiers { get; init; }

    public static UserClassificationKey From(
        IEnumerable<string> sourceDocumentIdentifiers,
        IEnumerable<string> targetKeys,
        string sourceAppIdentifier,
        string destinationAppIdentifier)
    {
        // FormatKey turns commas inside a key into underscores before the keys are joined with
        // commas. Null targetKeys give an empty string, and null identifiers give an empty array.
        return new UserClassificationKey()
        {
            TargetKeys = string.Join(
                ",",
                targetKeys?.Select(FormatKey).OrderBy(s => s, StringComparer.OrdinalIgnoreCase) ?? Enumerable.Empty<string>()),
            SourceDocumentIdentifiers = sourceDocumentIdentifiers?.ToArray() ?? Array.Empty<string>(),
            SourceAppIdentifier = sourceAppIdentifier,
            TargetAppIdentifier = destinationAppIdentifier,
        };
    }

    public bool IsSimilar(UserClassificationKey other)
    {
        EnsureCache(other);
        
        if (TargetKeys != other.TargetKeys)
        {
            return false;
        }

        if (SourceAppIdentifier != other.SourceAppIdentifier)
        {
            return false;
        }

        if (TargetAppIdentifier != other.TargetAppIdentifier)
        {
            return false;
        }
        
        // Two keys without document identifiers count as similar; if only one key has none, the
        // score below is 0.
        if (_sourceDocumentIdentifiersSet.Count == 0 && other._sourceDocumentIdentifiersSet.Count == 0)
        {
            return true;
        }

        var score = GetSourceDocumentIdentifiersSimilarityScore(other);
        return score >= 0.8;
    }

    private bool _isCached = false;
    private double GetSourceDocumentIdentifiersSimilarityScore(UserClassificationKey other)
    {
        // Only this key's set size is checked, so fewer than five identifiers here yields 0 and
        // never reaches the 0.8 threshold, whatever the other key holds.
        if (_sourceDocumentIdentifiersSet.Count < 5)
        {
            return 0;
        }

        var commonValues = other._sourceDocumentIdentifiersSet.Count(_sourceDocumentIdentifiersSet.Contains);
        var minCount = Math.Min(_sourceDocumentIdentifiersSet.Count, other._sourceDocumentIdentifiersSet.Count);

        if (minCount == 0)
        {
            return 0;
        }

        // Overlap is measured against the smaller set: 5 identifiers here, 10 in the other key and
        // 4 shared gives 4/5 = 0.8, which IsSimilar accepts.
        var score = commonValues / (double)minCount;
        return score;
    }

    private ISet<string> _sourceDocumentIdentifiersSet;
    private static readonly char[] s_endingCharsToIgnore =
        {
            ':',
            '.',
            '*',
            '?',
            '!',
            ' '
        };

    /// <summary>
    /// Lowercases and trims a key and drops trailing punctuation or spaces, so "Name:" becomes
    /// "name". A key made only of these characters, such as "?!", is instead reduced to its
    /// distinct non-space characters in sorted order, giving "!?", so it never becomes empty.
    /// Single-character keys are kept as they are.
    /// </summary>
    private static string FormatKey(string input)
    {
        var result = input.Replace(',', '_')
                        .Trim()
                        .ToLowerInvariant();

        if (result.Length > 1 && s_endingCharsToIgnore.Contains(result[^1]))
        {
            if (result.Any(ch => !s_endingCharsToIgnore.Contains(ch)))
            {
                result = result.TrimEnd(s_endingCharsToIgnore).Trim();
            }
            else
            {
                result = new string(result
                    .Where(ch => !char.IsWhiteSpace(ch))
                    .Select(ch => ch)
                    .Distinct()
                    .OrderBy(ch => ch)
                    .ToArray());
            }
        }

        return result;
    }

    private void EnsureCache(UserClassificationKey other)
    {
        EnsureCache();
        other?.EnsureCache();
    }

    /// <summary>
    /// Builds the lowercased identifier set from the identifiers as they are at the first
    /// comparison; the set is not rebuilt afterwards.
    /// </summary>
    private void EnsureCache()
    {
        if (_isCached)
        {
            return;
        }

        _isCached = true;

        _sourceDocumentIdentifiersSet =
            (SourceDocumentIdentifiers?.Select(s => s?.ToLowerInvariant()).ToArray() ?? Array.Empty<string>()).ToSet();
    }
}
