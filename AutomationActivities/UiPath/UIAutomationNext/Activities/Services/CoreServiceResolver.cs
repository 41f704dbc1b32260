using System.Collections.Concurrent;
using UiPath.UIAutomationNext.Contracts;

namespace UiPath.UIAutomationNext.Activities.Services;

/// <summary>
/// The package's one service container. The registries fill it through <see cref="Register"/>, and
/// the activities read it through <see cref="Instance"/>; both are the same object.
/// </summary>
internal sealed class CoreServiceResolver : IServiceResolver, IServiceRegister
{
    private static readonly CoreServiceResolver s_instance = new();

    private readonly ConcurrentDictionary<Type, Func<object>> _factories = new();

    public static IServiceResolver Instance => s_instance;

    public static IServiceRegister Register => s_instance;

    /// <summary>
    /// The service registered for <typeparamref name="T"/>, or null when none is.
    /// </summary>
    public T Get<T>() where T : class =>
        (T)Get(typeof(T));

    public object Get(Type type) =>
        _factories.TryGetValue(type, out var factory) ? factory() : null;

    /// <summary>
    /// A later registration of the same contract replaces the earlier one.
    /// </summary>
    void IServiceRegister.RegisterSingleton<T>(Func<IServiceResolver, T> factory)
    {
        if (factory == null)
            throw new ArgumentNullException(nameof(factory));

        var single = new Lazy<T>(() => factory(this), LazyThreadSafetyMode.ExecutionAndPublication);
        _factories[typeof(T)] = () => single.Value;
    }

    void IServiceRegister.Register<T>(Func<IServiceResolver, T> factory)
    {
        if (factory == null)
            throw new ArgumentNullException(nameof(factory));

        _factories[typeof(T)] = () => factory(this);
    }
}
