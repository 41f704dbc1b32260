namespace UiPath.UIAutomationNext.Activities.Services;

/// <summary>
/// Which runtime data the robot asked to collect: the activities' runs, their exceptions, or both.
/// </summary>
internal class RuntimeDataCollectionOptions
{
    public CollectionOptions RuntimeOptions { get; set; } = new();

    public CollectionOptions ExceptionOptions { get; set; } = new();

    public override string ToString() => $"Runtime: {RuntimeOptions.Enabled}, Exceptions: {ExceptionOptions.Enabled}";

    internal class CollectionOptions
    {
        public bool Enabled { get; set; }
    }
}
