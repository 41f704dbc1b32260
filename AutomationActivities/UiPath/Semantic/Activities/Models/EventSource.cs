/*
 * Which side an application event comes from: source, destination or matching.
 */
namespace UiPath.Semantic.Activities.Models;
internal enum EventSource
{
    Source,
    Destination,
    Matching
}
