/*
 * Settings for one action taken from a prompt; as a record with init-only members, it is fixed
 * once built, and a `with` copy can change single values.
 */
using UiPath.Semantic.Activities.Contracts.Models;
using UiPath.UIAutomationNext.Enums;

namespace UiPath.UIAutomationNext.Activities.Extensions;

internal record PromptActionOptions
{
    public PromptActionType ActionType { get; init; }
    public object? Parameter { get; init; }
    public InputMethod InputMethod { get; init; } = InputMethod.Default;
    public int DelayAfterMs { get; init; }
    public int Timeout { get; init; } = 1000;
    public NEmptyFieldMode EmptyFieldMode { get; init; } = NEmptyFieldMode.EmptyField;
    public int MouseScrollEvents { get; init; } = 3;
    /// <summary>
    /// Has no initializer, so it stays at the enum's default value, and OffsetX and OffsetY stay
    /// zero, unless a caller sets them.
    /// </summary>
    public NPosition MousePosition { get; init; }
    public float OffsetX { get; init; }
    public float OffsetY { get; init; }
}
