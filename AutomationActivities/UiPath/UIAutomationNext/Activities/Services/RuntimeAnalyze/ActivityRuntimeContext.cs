/*
 * Holds the state gathered while one activity runs: the exception, logger, activity and
 * application data, target application and its node, input method, remote flags, per-target search
 * results and a stopwatch. One instance is passed to every monitor call, so later monitors can
 * read what earlier steps stored.
 */
using System.Collections.Generic;
using System.Diagnostics;

using UiPath.UIAutomationNext.Activities.Services.RuntimeAnalyze.Models;
using UiPath.UIAutomationNext.API.Models;
using UiPath.UIAutomationNext.Contracts;
using UiPath.UIAutomationNext.Contracts.ActivityActions;
using UiPath.UIAutomationNext.Enums;
using UiPath.UIAutomationNext.Logger;

using ISearchResult = UiPath.UIAutomationNext.Contracts.ISearchResult;

namespace UiPath.UIAutomationNext.Activities.Services.RuntimeAnalyze;

internal class ActivityRuntimeContext
{
	public Exception? ActivityException { get; set; }

	public IRuntimeDataCollectionContext? RuntimeContext { get; set; }

	public ILogger? RuntimeLogger { get; set; }

	public IActivityData? ActivityData { get; set; }

	public IApplicationCardRuntimeData? RuntimeData { get; set; }

	public IUiNodeX? TargetAppNode { get; set; }

	public ITargetApp? TargetApp { get; set; }

	/// <summary>
	/// This property is get-only and created once, so callers fill the collected data in place
	/// rather than replacing it.
	/// </summary>
	public ActivityRuntimeCollectedData CollectedData { get; } = new ActivityRuntimeCollectedData();

	public InputMethod? InputMethod { get; set; }

	public bool IsRemoteTarget { get; set; }

	public bool IsRemoteTargetApp { get; set; }

	/// <summary>
	/// Keyed by target. Values may be null, matching the nullable search result that monitors
	/// receive.
	/// </summary>
	public Dictionary<ITarget, ISearchResult?> TargetSearchResults { get; } = new Dictionary<ITarget, ISearchResult?>();

	public ITargetAnchorable? SecondaryTarget { get; set; }

	/// <summary>
	/// A new Stopwatch starts stopped, so elapsed time stays zero until a caller starts it.
	/// </summary>
	public Stopwatch StopWatch { get; } = new Stopwatch();
}
