using UiPath.UIAutomationNext.Enums;

namespace UiPath.UIAutomationNext.Contracts;

/// <summary>
/// A search for the element that a selector finds: how long to look, in milliseconds, and how
/// ready the application must be.
/// </summary>
public class FindBySelectorRequest
{
    public string Selector { get; set; }

    public int Timeout { get; set; }

    public NWaitForReady WaitForReady { get; set; }
}
