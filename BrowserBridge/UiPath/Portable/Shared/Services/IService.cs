namespace UiPath.Portable.Shared.Services;

/// <summary>
/// Marks a service that a service registry holds.
/// </summary>
interface IService
{
}
