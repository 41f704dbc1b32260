namespace UiPath.UIAutomationNext.Models;

/// <summary>
/// What the designer of an activity keeps with an object repository target, by name; it is saved
/// with the target only when it holds something.
/// </summary>
public class ObjectRepositoryDesignData : Dictionary<string, string>
{
}
