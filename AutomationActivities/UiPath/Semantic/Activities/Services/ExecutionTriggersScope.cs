/*
 * Watches browser tab events while a schema execution runs. Popup dialogs opening and closing are
 * reported through the request callback as blocked and unblocked. Tab navigations set a flag that
 * the caller polls with GetAndResetNavigationStatus. Monitors are created only when the request
 * targets a browser, and Dispose releases all of them together.
 */
using System;
using System.Collections.Generic;
using UiPath.Semantic.Activities.Enums;
using UiPath.Semantic.Activities.Extensions;
using UiPath.Semantic.Activities.Models;
using UiPath.Semantic.Activities.Services.Contracts;
using UiPath.UIAutomationNext.Activities.Triggers;
using UiPath.UIAutomationNext.Contracts;
using UiPath.UIAutomationNext.Enums;
using UiPath.UIAutomationNext.Exceptions;
using UiPath.UIAutomationNext.Logger;
using UiPath.UIAutomationNext.Triggers;
using JetBrains.Annotations;

namespace UiPath.Semantic.Activities.Services
{
    [UsedImplicitly]
    internal class ExecutionTriggersScope : IExecutionTriggerScope
    {
        private readonly IEventMonitorFactory _eventMonitorFactory;
        private readonly ISemanticTelemetryService _telemetryService;
        private readonly ITaggedLogger _logger;
        /// <summary>
        /// Holds each created monitor so Dispose can release it, including those created before a
        /// failure partway through creation.
        /// </summary>
        private readonly List<IEventMonitor> _monitors = new List<IEventMonitor>();
        /// <summary>
        /// Set by the navigation handler and cleared only by GetAndResetNavigationStatus.
        /// </summary>
        private bool _hasBrowserNavigated;

        public ExecutionTriggersScope(ExecuteSchemaRequest request, IEventMonitorFactory eventMonitorFactory, ISemanticTelemetryService telemetryService, ITaggedLoggerFactory factory)
        {
            _eventMonitorFactory = eventMonitorFactory;
            _telemetryService = telemetryService;
            factory.TryCreate(nameof(ExecutionTriggersScope), out _logger);
            
            if (request.BrowserType != NBrowserType.None)
            {
                // With no browser type, no monitors exist, so the scope never reports a block and
                // navigation status stays false.
                CreateTabMonitors(request);
            }
        }

        public void Dispose()
        {
            _monitors.ForEach(m => m.Dispose());
        }

        /// <summary>
        /// Reading clears the flag, so each navigation is reported once; a later navigation sets it
        /// again.
        /// </summary>
        public bool GetAndResetNavigationStatus()
        {
            var hasNavigated = _hasBrowserNavigated;
            _hasBrowserNavigated = false;
            return hasNavigated;
        }

        private void CreateTabMonitors(ExecuteSchemaRequest request)
        {
            // Any creation error is sent to telemetry and swallowed, so construction still
            // succeeds. Because of the order, a failure on the opening monitor also skips the
            // closed and navigation monitors.
            try
            {
                CreateTabDialogOpeningMonitor(request);
                CreateTabDialogClosedMonitor(request);
                CreateTabNavigationStartedMonitor(request);
            }
            catch (Exception ex)
            {
                _telemetryService.SendException(ex);
            }
        }

        private void CreateTabDialogOpeningMonitor(ExecuteSchemaRequest request)
        {
            var data = new ElementTriggerNativeEventData { Node = request.TargetApp, EventType = NNativeEventType.TabDialogOpening };
            var monitor = _eventMonitorFactory.Create(data);
            monitor.OnNativeEvent += (_, ev) => 
            {
                _logger.Info.Write("Received TabDialogOpening event!");
                _ = ev.GetTriggerArguments<TabDialogOpeningArgs>();
                
                // An opening dialog marks execution as blocked by a popup; the closed handler
                // below clears it with BlockReason.None.
                request.Callback.NotifyExecutionBlocked(BlockReason.PopupDetected); 
            };
            _monitors.Add(monitor);
        }

        private void CreateTabDialogClosedMonitor(ExecuteSchemaRequest request)
        {
            var data = new ElementTriggerNativeEventData { Node = request.TargetApp, EventType = NNativeEventType.TabDialogClosed };
            var monitor = _eventMonitorFactory.Create(data);
            monitor.OnNativeEvent += (_, ev) => 
            {
                _logger.Info.Write("Received TabDialogClosed event!");
                _ = ev.GetTriggerArguments<TabDialogClosedArgs>();
                
                request.Callback.NotifyExecutionBlocked(BlockReason.None); 
            };
            _monitors.Add(monitor);
        }

        private void CreateTabNavigationStartedMonitor(ExecuteSchemaRequest request)
        {
            var data = new ElementTriggerNativeEventData { Node = request.TargetApp, EventType = NNativeEventType.TabNavigationStarted };
            var monitor = _eventMonitorFactory.Create(data);
            monitor.OnNativeEvent += (_, ev) =>
            {
                _logger.Info.Write("Received TabNavigationStarted event!");
                var args = ev.GetTriggerArguments<TabNavigationStartedArgs>();
                _logger.Info.Write($"Args: {args}");
                
                // Navigations to about:blank are ignored by exact ordinal comparison, so they do
                // not count as the page changing.
                if (args.Url != "about:blank")
                {
                    _hasBrowserNavigated = true;
                }
            };
            _monitors.Add(monitor);
        }
    }
}
