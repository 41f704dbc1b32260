/*
 * Event data naming the mail client, its app domain and version.
 */
using System;

namespace UiPath.Semantic.Activities.Models;

internal class OutlookMailNodeNotFoundEvent
{
    public string Name { get; init; }
    public string AppDomain { get; init; }
    public string Version { get; init; }
}
