namespace UiPath.UIAutomationNext.Contracts;

/// <summary>
/// Maps a contract to a factory that takes its dependencies from the resolver when the contract is
/// first asked for.
/// </summary>
internal interface IServiceRegister
{
    /// <summary>One shared instance, built on the first request.</summary>
    void RegisterSingleton<T>(Func<IServiceResolver, T> factory) where T : class;

    /// <summary>A new instance on each request.</summary>
    void Register<T>(Func<IServiceResolver, T> factory) where T : class;
}
