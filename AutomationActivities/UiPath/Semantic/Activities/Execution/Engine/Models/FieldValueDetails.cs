namespace UiPath.Semantic.Activities.Execution.Engine.Models;

/// <summary>
/// The value a field holds on the screen and the state it was found in. A failed read has no
/// value and is not valid.
/// </summary>
internal record FieldValueDetails
{
    public FieldState FieldState { get; init; }

    public string Value { get; init; }

    public bool IsValid { get; init; }

    public static FieldValueDetails Valid(FieldState fieldState, string value) => new() { FieldState = fieldState, Value = value, IsValid = true };

    public static FieldValueDetails Failed(FieldState fieldState) => new() { FieldState = fieldState };
}
