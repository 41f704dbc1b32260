/*
 * Event contract exposing its side, type, start time and analysis time. IApplicationSchemaEvent
 * adds the identifier of the schema the event belongs to.
 */
namespace UiPath.Semantic.Activities.Models;
internal interface IApplicationEvent
{
    EventSource EventSource { get; }
    ApplicationEventType Type { get; }
    double GetAnalysisTime();
    DateTime GetStartTime();
}

internal interface IApplicationSchemaEvent : IApplicationEvent
{
    string SchemaIdentifier { get; }
}
