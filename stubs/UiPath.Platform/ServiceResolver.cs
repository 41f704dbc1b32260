// Stand-in for the platform's service locator (outside code), shared by the activity packages
// that the robot loads: a package registers the services it offers to the others.
using System;
using System.Collections.Concurrent;

namespace UiPath.Platform
{
    public class ServiceResolver
    {
        private readonly ConcurrentDictionary<Type, Func<object>> _factories = new();

        public static ServiceResolver Default { get; } = new ServiceResolver();

        public void Register<T>(Func<T> factory) where T : class => _factories[typeof(T)] = () => factory();
    }
}
