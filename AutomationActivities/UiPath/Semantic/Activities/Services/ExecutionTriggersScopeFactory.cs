/*
 * Builds a new trigger scope for each schema execution, and gives an inert no-op scope when no
 * event monitor factory was supplied.
 */
using UiPath.Semantic.Activities.Models;
using UiPath.Semantic.Activities.Services.Contracts;
using UiPath.UIAutomationNext.Contracts;
using UiPath.UIAutomationNext.Logger;
using JetBrains.Annotations;

namespace UiPath.Semantic.Activities.Services
{
    [UsedImplicitly]
    internal class ExecutionTriggersScopeFactory : IExecutionTriggersScopeFactory
    {
        private readonly IEventMonitorFactory _eventMonitorFactory;
        private readonly ISemanticTelemetryService _telemetryService;
        private readonly ITaggedLoggerFactory _loggerFactory;

        /// <summary>
        /// Chains with a null event monitor factory, so every Create from an instance built this
        /// way returns ExecutionTriggersScopeNoImpl.
        /// </summary>
        public ExecutionTriggersScopeFactory(
            ISemanticTelemetryService telemetryService,
            ITaggedLoggerFactory loggerFactory)
            : this(null, telemetryService, loggerFactory)
        {
        }

        public ExecutionTriggersScopeFactory(
            IEventMonitorFactory eventMonitorFactory,
            ISemanticTelemetryService telemetryService,
            ITaggedLoggerFactory loggerFactory)
        {
            _eventMonitorFactory = eventMonitorFactory;
            _telemetryService = telemetryService;
            _loggerFactory = loggerFactory;
        }

        /// <summary>
        /// Each call builds a new scope. A real scope keeps its event monitors alive until it is
        /// disposed, and only monitors tab events when the request's browser type is not None.
        /// </summary>
        public IExecutionTriggerScope Create(ExecuteSchemaRequest request)
        {
            if (_eventMonitorFactory == null)
            {
                return new ExecutionTriggersScopeNoImpl();
            }

            return new ExecutionTriggersScope(request, _eventMonitorFactory, _telemetryService, _loggerFactory);
        }
    }
}
