/*
 * Describes a value to be matched against options, with labels and a semantic-matching flag, and
 * gives it value equality so equal requests can be compared or used as hash keys. Equals and
 * GetHashCode use the same five properties. Clone copies a request and can replace its options.
 */
using UiPath.Semantic.Activities.Extensions;
using UiPath.UIAutomationCore;

namespace UiPath.Semantic.Activities.Models;

internal class ValueMatchingRequest : IEquatable<ValueMatchingRequest>
{
    private int? _hashCode;

    public bool Equals(ValueMatchingRequest other)
    {
        if (other == null) return false;
        if (ReferenceEquals(this, other)) return true;
        return
            Value == other.Value &&
            (ReferenceEquals(Options, other.Options) || (Options != null && other.Options != null && Options.SequenceEqual(other.Options))) &&
            ValueLabel == other.ValueLabel &&
            OptionsLabel == other.OptionsLabel &&
            IsSemanticValueMatchingEnabled == other.IsSemanticValueMatchingEnabled;
    }

    public override bool Equals(object obj)
    {
        return Equals(obj as ValueMatchingRequest);
    }

    public override int GetHashCode()
    {
        // The hash is computed once and cached; the properties are init-only, so their references
        // do not change after construction.
        if (_hashCode != null) { return (int)_hashCode; }

        // unchecked lets the multiply-by-397 and XOR steps wrap on overflow instead of throwing.
        unchecked
        {
            var hashCode = (Value != null ? Value.GetHashCode() : 0);
            hashCode = (hashCode * 397) ^ (Options != null ? Options.GetStringArrayHashCode() : 0);
            hashCode = (hashCode * 397) ^ (ValueLabel != null ? ValueLabel.GetHashCode() : 0);
            hashCode = (hashCode * 397) ^ (OptionsLabel != null ? OptionsLabel.GetHashCode() : 0);
            hashCode = (hashCode * 397) ^ (IsSemanticValueMatchingEnabled ? 1 : 0);

            _hashCode = hashCode;
        }

        return (int)_hashCode;
    }

    public ValueMatchingRequest Clone(Optional<string[]> options = null)
    {
        
        return new ValueMatchingRequest
        {
            Value = Value,
            Options = options != null ? options.Value : Options,
            ValueLabel = ValueLabel,
            OptionsLabel = OptionsLabel,
            IsSemanticValueMatchingEnabled = IsSemanticValueMatchingEnabled
        };
    }

    public string Value { get; init; }

    public string[] Options { get; init; }

    public bool IsSemanticValueMatchingEnabled { get; init; } = true;

    public string ValueLabel { get; init; }

    public string OptionsLabel { get; init; }
}
