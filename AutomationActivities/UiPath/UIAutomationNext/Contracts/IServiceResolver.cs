using System;

namespace UiPath.UIAutomationNext.Contracts;

/// <summary>
/// Hands out the services registered for the package.
/// </summary>
public interface IServiceResolver
{
    T Get<T>() where T : class;

    /// <summary>
    /// The service registered for the type, for callers that know it only at run time.
    /// </summary>
    object Get(Type type);
}
