/*
 * Builds one shared service resolver on first use: each configuration registry registers into
 * CoreServiceResolver.Register, an optional external integration is added through reflection, then
 * CoreServiceResolver.Instance is returned.
 */
using System.Reflection;
using UiPath.UIAutomationNext.Activities.Configuration;
using UiPath.UIAutomationNext.Contracts;

namespace UiPath.UIAutomationNext.Activities.Services;

/// <summary>
///     Resolves all implementations due to the service factory.
/// </summary>
public class RuntimeServiceResolver
{
    /// <summary>
    /// Lazy runs GetResolver only once, on the first read of Instance, Register or Get, even with
    /// concurrent callers.
    /// </summary>
    private static readonly Lazy<IServiceResolver> s_lazyServiceFactory = new(GetResolver);

    internal static IServiceResolver Instance => s_lazyServiceFactory.Value;
    internal static IServiceRegister Register => s_lazyServiceFactory.Value as IServiceRegister;

    public static T Get<T>() where T : class => Instance.Get<T>();

    private static IServiceResolver GetResolver()
    {
        UIAutomationNext.Configuration.ServiceRegistry.Register(CoreServiceResolver.Register);
        ServiceRegistry.Register(CoreServiceResolver.Register);
        Semantic.Activities.Configuration.ServiceRegistry.Register(CoreServiceResolver.Register);
        RegisterExternalIntegration();

        return CoreServiceResolver.Instance;
    }

    private static void RegisterExternalIntegration()
    {
        try
        {
            var register = Type.GetType(
                    "UiPath.UIAutomationNext.ExternalIntegrations.Configuration.ServiceRegistry, UiPath.UIAutomationNext.ExternalIntegrations")
                ?.GetMethod("Register",
                    BindingFlags.Static | BindingFlags.NonPublic);

            // A missing assembly, type or method leaves the integration out without error.
            if (register is null)
                return;

            register.Invoke(null, [CoreServiceResolver.Register]);
        }
        catch (Exception ex)
        {
            // Failures, including ones thrown inside Register, are traced and swallowed so
            // resolver setup still completes.
            ex.Trace();
        }
    }
}
