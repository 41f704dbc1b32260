
namespace UiPath.Semantic.Activities.Services.Contracts;

internal interface IUrlFilterService
{
    /// <summary>
    /// Returns no value, so an invalid URL cannot be reported through a return value.
    /// </summary>
    Task EnsureValid(string url);
}
