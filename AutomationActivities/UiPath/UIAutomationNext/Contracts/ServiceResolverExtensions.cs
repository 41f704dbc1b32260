namespace UiPath.UIAutomationNext.Contracts;

internal static class ServiceResolverExtensions
{
    /// <summary>
    /// The service, looked up on first use rather than now; for services that are registered
    /// after the one asking for them, or that would make a loop.
    /// </summary>
    public static Lazy<T> GetLazy<T>(this IServiceResolver resolver) where T : class => new(resolver.Get<T>);
}
