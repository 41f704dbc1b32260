using System.Collections.Generic;
using System.Linq;
using UiPath.Platform.UIAutomation;
using UiPath.UIAutomationNext.Contracts;

namespace UiPath.UIAutomationNext.Activities.Services;

/// <summary>
/// The UI automation service that the robot's testing activities use: the activities of the run,
/// in the order they started, and how each that is over ended.
/// </summary>
internal class UIAutomationTestingService : IUIAutomationTestingService
{
    private readonly List<IRuntimeDataCollectionContext> _startedActivities = new();
    private readonly Dictionary<string, Exception> _endedActivities = new();

    public IReadOnlyList<IRuntimeDataCollectionContext> StartedActivities
    {
        get
        {
            lock (_startedActivities)
            {
                return _startedActivities.ToArray();
            }
        }
    }

    /// <summary>
    /// The instance id of each activity that is over, with the fault it ended with; null when it
    /// ended well.
    /// </summary>
    public IReadOnlyDictionary<string, Exception> EndedActivities
    {
        get
        {
            lock (_startedActivities)
            {
                return _endedActivities.ToDictionary(e => e.Key, e => e.Value);
            }
        }
    }

    public void ActivityStarted(IRuntimeDataCollectionContext runtimeContext)
    {
        lock (_startedActivities)
        {
            _startedActivities.Add(runtimeContext);
        }
    }

    public void ActivityEnded(string activityInstanceId, Exception exception)
    {
        lock (_startedActivities)
        {
            _endedActivities[activityInstanceId] = exception;
        }
    }
}
