/*
 * Collects the events of one operation in the order they were added and splits them into schema
 * events, filtered by identifier, and all other events. The Last lookups rely on that order: they
 * return the most recently added event that matches a source and type, or null when none matches.
 * Source and destination element info are carried alongside as settable properties.
 */
using System.Collections.Generic;
using System.Linq;
using UiPath.Semantic.Activities.Enums;

namespace UiPath.Semantic.Activities.Models
{
    internal class ApplicationOperationEvents
    {
        private readonly List<IApplicationEvent> _applicationEvents = [];

        public IndicatedElementTelemetryInfo DestinationInfo { get; set; }

        public IndicatedElementTelemetryInfo SourceInfo { get; set; }

        public void AddApplicationEvent(IApplicationEvent applicationEvent)
        {
            this._applicationEvents.Add(applicationEvent);
        }

        public IEnumerable<IApplicationSchemaEvent> GetSchemaEvents(string schemaIdentifier)
        {
            // The query is deferred, so enumerating it after later AddApplicationEvent calls
            // includes those events. Adding an event while the query is being enumerated throws.
            return this._applicationEvents.OfType<IApplicationSchemaEvent>()
                .Where(ev => ev.SchemaIdentifier == schemaIdentifier);
        }

        public IApplicationSchemaEvent GetLastSchemaEvent(
            string schemaIdentifier,
            EventSource eventSource,
            ApplicationEventType eventType)
        {
            return this.GetSchemaEvents(schemaIdentifier)
                .LastOrDefault(ev => ev.EventSource == eventSource && ev.Type == eventType);
        }

        public IEnumerable<IApplicationEvent> GetNonSchemaEvents()
        {
            return this._applicationEvents.Where(e => e is not IApplicationSchemaEvent);
        }

        public IApplicationEvent GetLastNonSchemaEvent(EventSource eventSource, ApplicationEventType eventType)
        {
            return this.GetNonSchemaEvents()
                .LastOrDefault(e => e.EventSource == eventSource && e.Type == eventType);
        }
    }
}
