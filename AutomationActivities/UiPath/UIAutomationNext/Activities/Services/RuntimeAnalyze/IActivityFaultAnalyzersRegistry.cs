/*
 * Registry contract where analyzer collections and single analyzers are registered through factory
 * callbacks. They are read back as lists of all, target, non-target or parallel analyzers.
 */
using System;
using System.Collections.Generic;

using UiPath.UIAutomationNext.Activities.Services.RuntimeAnalyze.Contracts;
using UiPath.UIAutomationNext.Logger;

namespace UiPath.UIAutomationNext.Activities.Services.RuntimeAnalyze;

internal interface IActivityFaultAnalyzersRegistry
{
    void Register(Func<ActivityFaultAnalyzerAbstractCollection> faultAnalyzersRegisterCallback);

    /// <summary>
    /// Single analyzers are registered together with a tagged logger factory.
    /// </summary>
    void Register(ITaggedLoggerFactory loggerFactory, Func<IFaultAnalyzer> faultAnalyzerCallback);

    IReadOnlyList<ActivityFaultAnalyzerCollection> GetAnalyzers();

    IReadOnlyList<ActivityFaultAnalyzerCollection> GetTargetAnalyzers();

    IReadOnlyList<ActivityFaultAnalyzerCollection> GetNonTargetAnalyzers();

    IReadOnlyList<ActivityFaultAnalyzerParallelCollection> GetParallelAnalyzers();
}
