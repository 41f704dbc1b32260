using System.Collections.Concurrent;

namespace UiPath.Semantic.Activities.Services;

/// <summary>
/// Counts, for the process, how often each counted event happened and how many requests went to
/// each server.
/// </summary>
internal static class EventCounters
{
    private static readonly ConcurrentDictionary<string, int> s_counters = new();

    public static void Track(EventCounterKey key)
    {
        Increment(key.ToString());
    }

    public static void TrackUri(Uri uri)
    {
        if (uri is not null && uri.IsAbsoluteUri)
        {
            Increment(uri.Host);
        }
    }

    private static void Increment(string key)
    {
        s_counters.AddOrUpdate(key, 1, (_, count) => count + 1);
    }
}
