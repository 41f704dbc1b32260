/*
 * Maps message types to factories that build their handlers from the service resolver.
 */
using System;
using System.Collections.Generic;
using UiPath.UIAutomationNext.Contracts;
using UiPath.UIAutomationNext.Shared.Activities.Design.Communication;

namespace UiPath.UIAutomationNext.Shared.RecoveryPanel.RecommendationHandlers.MessageHandlers;

using HandlerFactory = Func<IServiceResolver, IMessageHandler>;

internal class RecoveryPanelMessageHandlers
{
    private readonly IServiceResolver _resolver;
    private readonly Dictionary<Type, HandlerFactory> _handlers = new();

    public RecoveryPanelMessageHandlers(IServiceResolver resolver)
    {
        _resolver = resolver;
    }

    /// <summary>
    /// Dictionary.Add throws ArgumentException if the same type is registered twice.
    /// </summary>
    public void Register(Type messageType, HandlerFactory handler) => _handlers.Add(messageType, handler);

    public void Register<T>(HandlerFactory handler) where T : IBaseMessage => Register(typeof(T), handler);

    /// <summary>
    /// Lookup is by exact type, so a subclass of a registered message finds nothing; each
    /// successful call builds a new handler through its factory, and an unregistered type yields
    /// null.
    /// </summary>
    public IMessageHandler? GetHandler(Type messageType) => _handlers.TryGetValue(messageType, out var handlerFactory) ? handlerFactory(_resolver) : null;
}
