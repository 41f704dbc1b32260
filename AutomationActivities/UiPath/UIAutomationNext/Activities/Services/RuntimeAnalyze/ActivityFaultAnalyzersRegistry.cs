/*
 * Keeps fault analyzer collections in the order they are registered and returns filtered views of
 * them. A registration either stores a collection that a callback builds, or wraps one analyzer in
 * a new ActivityFaultAnalyzerCollection. The queries split stored items by collection type, and
 * split ActivityFaultAnalyzerCollection items by whether their analyzers implement
 * IFaultAnalyzerAlternativeTarget.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UiPath.UIAutomationNext.Activities.Services.RuntimeAnalyze.Contracts;
using UiPath.UIAutomationNext.Logger;

namespace UiPath.UIAutomationNext.Activities.Services.RuntimeAnalyze;

internal class ActivityFaultAnalyzersRegistry : IActivityFaultAnalyzersRegistry
{
    private readonly List<ActivityFaultAnalyzerAbstractCollection> _analyzerCollections = new();

    public void Register(Func<ActivityFaultAnalyzerAbstractCollection> faultAnalyzersRegisterCallback)
    {
        _analyzerCollections.Add(faultAnalyzersRegisterCallback());
    }

    /// <summary>
    /// The callback runs at once, and the collection initializer adds its analyzer to a new
    /// single-item collection.
    /// </summary>
    public void Register(ITaggedLoggerFactory loggedFactory,
        Func<IFaultAnalyzer> faultAnalyzerCallback)
        => _analyzerCollections.Add(new ActivityFaultAnalyzerCollection(loggedFactory)
        {
            faultAnalyzerCallback()
        });

    public IReadOnlyList<ActivityFaultAnalyzerCollection> GetAnalyzers()
    {
        return _analyzerCollections.OfType<ActivityFaultAnalyzerCollection>().ToList();
    }

    public IReadOnlyList<ActivityFaultAnalyzerCollection> GetTargetAnalyzers()
    {
        // An empty collection passes All, so it shows up here and in GetNonTargetAnalyzers; a
        // collection that mixes both kinds shows up in neither.
        return GetAnalyzers().Where(c => c.All(a => a is IFaultAnalyzerAlternativeTarget)).ToList();
    }

    public IReadOnlyList<ActivityFaultAnalyzerCollection> GetNonTargetAnalyzers()
    {
        return GetAnalyzers().Where(c => c.All(a => a is not IFaultAnalyzerAlternativeTarget)).ToList();
    }

    public IReadOnlyList<ActivityFaultAnalyzerParallelCollection> GetParallelAnalyzers()
    {
        return _analyzerCollections.OfType<ActivityFaultAnalyzerParallelCollection>().ToList();
    }
}
