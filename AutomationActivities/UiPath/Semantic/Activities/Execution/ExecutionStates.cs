/*
 * Holds the state names as string constants. Each value is built with nameof, so it equals the
 * constant's own name: Init holds "Init". Renaming a constant therefore also changes its string,
 * and any state written elsewhere as a literal would no longer match.
 */
namespace UiPath.Semantic.Activities.Execution;

internal static class ExecutionStates
{
    public const string Init = nameof(Init);
    public const string InputDetected = nameof(InputDetected);
    public const string DatepickerDetected = nameof(DatepickerDetected);
    public const string CheckboxDetected = nameof(CheckboxDetected);
    public const string RadioButtonDetected = nameof(RadioButtonDetected);
    public const string DropdownDetected = nameof(DropdownDetected);
    public const string Failed = nameof(Failed);
    public const string Success = nameof(Success);
}
