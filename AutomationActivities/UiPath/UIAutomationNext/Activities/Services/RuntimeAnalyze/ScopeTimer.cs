/*
 * Times a scope on a caller-supplied Stopwatch: the constructor notes its reading and starts it,
 * and Stop returns only the milliseconds elapsed since then.
 */
using System.Diagnostics;

namespace UiPath.UIAutomationNext.Activities.Services.RuntimeAnalyze;

internal struct ScopeTimer : IDisposable
{
    private readonly Stopwatch _stopWatch;
    private readonly long      _startTime;

    public ScopeTimer(Stopwatch sw)
    {
        _stopWatch = sw;
        _startTime = sw.ElapsedMilliseconds;
        
        sw.Start();
    }

    public int Stop()
    {
        _stopWatch.Stop();
        
        // Example: a reading of 100 at construction and 350 now returns 250.
        return (int)(_stopWatch.ElapsedMilliseconds - _startTime);
    }

    public void Dispose()
    {
        _stopWatch.Stop();
    }
}
