/*
 * Extends the base event with a schema identifier, which routes it into the schema-filtered
 * queries of ApplicationOperationEvents. Timing and duration work as in the base record.
 */
using System;
using UiPath.Semantic.Activities.Enums;

namespace UiPath.Semantic.Activities.Models
{
    internal record ApplicationSchemaEvent : ApplicationEvent, IApplicationSchemaEvent
    {
        private readonly string _schemaIdentifier;

        public ApplicationSchemaEvent(
            string schemaIdentifier,
            EventSource eventSource,
            DateTime startTime,
            DateTime? endTime,
            ApplicationEventType type)
            : base(eventSource, startTime, endTime, type)
        {
            // Record equality also compares this identifier, and a schema event never equals a
            // plain event with the same timing.
            this._schemaIdentifier = schemaIdentifier;
        }

        public string SchemaIdentifier => this._schemaIdentifier;
    }
}
