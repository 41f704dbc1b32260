using UiPath.UIAutomationNext.UIManager;

namespace UiPath.UIAutomationNext.Contracts;

/// <summary>
/// Runs registered scripts in a page: Load injects a script, Execute runs one with its input and
/// reads its JSON answer.
/// </summary>
internal interface IExecuteJsService
{
    Task<T> Execute<T>(CachedJsKey key, string inputJson);

    Task Load(CachedJsKey key, string inputJson);
}
