/*
 * Dispatches an activity's runtime checks to registered monitors. Target-find monitors are told
 * whether a search produced a target, and activity-end monitors are told when the activity
 * finishes. The constructor registers one fuzzy target search monitor built on the driver service,
 * and the monitors in each list run one after another in the order they were added.
 */
using System.Threading;
using System.Threading.Tasks;

using UiPath.UIAutomationNext.Activities.Services.RuntimeAnalyze.Contracts;
using UiPath.UIAutomationNext.Activities.Services.RuntimeAnalyze.Models;
using UiPath.UIAutomationNext.Contracts;

using ISearchResult = UiPath.UIAutomationNext.Contracts.ISearchResult;

namespace UiPath.UIAutomationNext.Activities.Services.RuntimeAnalyze;

internal class ActivityRunMonitor : IActivityRunMonitor
{
	private readonly List<IActivityTargetFindMonitor> _targetSearchMonitors = new();
	private readonly List<IActivityEndMonitor> _activityEndMonitors = new();

	public ActivityRunMonitor(IDriverAsyncService driverAsyncService)
	{
		_targetSearchMonitors.Add(new FuzzyTargetSearchMonitor(driverAsyncService: driverAsyncService));
	}

	public async Task CheckSelectorsAsync(ActivityRuntimeContext runtimeData, ITargetAnchorable target, ISearchResult? result, CancellationToken token)
	{
		foreach (IActivityTargetFindMonitor search in _targetSearchMonitors)
		{
			// A target counts as found only when the result exists and carries a non-null Target.
			// A null result and a result without a target both go to TargetNotFoundAsync, which
			// then receives the result even if it is null.
			if (result?.Target != null)
				await search.TargetFoundAsync(runtimeData, target, result, token);
			else
				await search.TargetNotFoundAsync(runtimeData, target, result, token);
		}
	}

	public void ActivityEnd(ActivityRuntimeContext runtimeData, CancellationToken token)
	{
		foreach (IActivityEndMonitor monitor in _activityEndMonitors)
			monitor.ActivityEnd(runtimeData, token);
	}
}
