/*
 * Immutable record of one timed application event. It stores its source, type and start time plus
 * an optional end time, and it reports elapsed milliseconds only when an end time was recorded.
 */
using System;
using UiPath.Semantic.Activities.Enums;

namespace UiPath.Semantic.Activities.Models
{
    internal record ApplicationEvent : IApplicationEvent
    {
        private readonly DateTime _startTime;

        private readonly DateTime? _endTime;

        private readonly EventSource _eventSource;

        private readonly ApplicationEventType _type;

        public ApplicationEvent(
            EventSource eventSource,
            DateTime startTime,
            DateTime? endTime,
            ApplicationEventType type)
        {
            this._eventSource = eventSource;
            this._startTime = startTime;
            this._endTime = endTime;
            this._type = type;
        }

        public EventSource EventSource => this._eventSource;

        public ApplicationEventType Type => this._type;

        /// <summary>
        /// Returns 0 when there is no end time. For example, a start of 10:00:00.000 and an end of
        /// 10:00:01.250 give 1250.
        /// </summary>
        public double GetAnalysisTime() =>
            this._endTime.HasValue ? (this._endTime.Value - this._startTime).TotalMilliseconds : 0;

        public DateTime GetStartTime() => this._startTime;
    }
}
