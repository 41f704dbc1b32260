namespace UiPath.UIAutomationNext.Models;

/// <summary>
/// A full selector split in two: the scope's tags (application and window) and the rest, which is
/// searched for inside the scope.
/// </summary>
internal class ScopedSelectorModel
{
    public SelectorModel ScopeSelector { get; set; }

    public SelectorModel Selector { get; set; }
}
