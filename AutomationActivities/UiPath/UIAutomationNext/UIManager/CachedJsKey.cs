namespace UiPath.UIAutomationNext.UIManager;

/// <summary>
/// The key under which a script was registered once, so that later calls run it by key instead
/// of sending it again.
/// </summary>
internal sealed record CachedJsKey(string Key);
