/*
 * Records that describe a target for recovery analysis. RecoveryTargetInfo groups the primary,
 * secondary and verify targets, the recovered and input nodes, the original search result and the
 * failed target. ActivityRuntimeTargetContext wraps that info together with the activity type,
 * exception, application node and data, scale factor, workflow id, remote flags and variables.
 * Most members are init-only and are set through object initializers.
 */
using System;
using System.Collections.Generic;

using UiPath.UIAutomationNext.API.Models;
using UiPath.UIAutomationNext.Contracts;

using ISearchResult = UiPath.UIAutomationNext.Contracts.ISearchResult;

namespace UiPath.UIAutomationNext.Activities.Services.RuntimeAnalyze;

#nullable disable

internal record RecoveryTargetInfo
{
	public ITargetAnchorable? Target { get; init; }

	public ITargetAnchorable? SecondaryTarget { get; init; }

	public ITargetAnchorable? VerifyTarget { get; init; }

	public IUiNodeX? RecoveredTargetNode { get; init; }

	/// <summary>
	/// Unlike the init-only members, this property can be assigned after construction, including on
	/// a copy made with a with-expression.
	/// </summary>
	public ISearchResult? OriginalSearchResult { get; set; }

	public bool SkipOriginalTargetStrategy { get; init; }

	public ITargetAnchorable? AncestryParentTarget { get; init; }

	public TargetAnchorableDto? FailedTarget { get; init; }

	public IUiNodeX? RuntimeInputNode { get; init; }
}

internal record ActivityRuntimeTargetContext
{
	public RecoveryTargetInfo TargetInfo { get; init; }

	public RecoveredExternally RecoveredExternally { get; init; }

	public List<AnalysisResult> AnalysisResult { get; init; }

	public Type ActivityType { get; init; }

	public Exception ActivityException { get; init; }

	public ITargetApp? TargetApp { get; set; }

	/// <summary>
	/// Because the property is required, every object initializer must set it.
	/// </summary>
	public required IUiNodeX TargetAppNode { get; set; }

	public IApplicationCardRuntimeData ApplicationRuntimeData { get; init; }

	public double? ScaleFactor { get; init; }

	public string WorkflowInstanceId { get; init; }

	public bool IsRemoteTarget { get; set; }

	public bool IsRemoteTargetApp { get; set; }

	public IReadOnlyDictionary<string, object> ActivityVariables { get; set; }

	public ITargetAnchorable FailedTargetAnchorable { get; init; }
}
