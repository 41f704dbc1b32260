using UiPath.UIAutomationNext.Activities.Services;
using UiPath.UIAutomationNext.Contracts;

namespace UiPath.UIAutomationNext.Activities.Design.Services;

/// <summary>
/// The designers' resolver: the package's one service container, with the runtime and the
/// designers' registrations run the first time it is asked for.
/// </summary>
internal static partial class ServiceResolver
{
    private static readonly Lazy<IServiceResolver> s_instance = new(Create);

    public static IServiceResolver Instance => s_instance.Value;

    public static T Get<T>() where T : class => Instance.Get<T>();

    /// <summary>
    /// Adds registrations to the container once it holds the registries' own; a contract that is
    /// registered again is replaced.
    /// </summary>
    public static void Register(Action<IServiceRegister> registration) => registration((IServiceRegister)Instance);

    private static IServiceResolver Create()
    {
        IServiceResolver resolver = CoreServiceResolver.Instance;
        RegisterServices(ref resolver);
        return resolver;
    }

    /// <summary>
    /// Runs the registries into the container and may hand back the resolver that wraps it; see
    /// ServiceResolver.Registrations.cs.
    /// </summary>
    static partial void RegisterServices(ref IServiceResolver resolver);
}
