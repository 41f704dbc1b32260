namespace UiPath.UIAutomationNext.Contracts;

/// <summary>
/// Hands out the services registered for the package.
/// </summary>
public interface IServiceResolver
{
    T Get<T>() where T : class;

    object Get(Type type);
}
