/*
 * Keeps fault recovery handlers in registration order and returns them.
 */
using System;
using System.Collections.Generic;
using UiPath.UIAutomationNext.Activities.Services.RuntimeAnalyze.Contracts;

namespace UiPath.UIAutomationNext.Activities.Services.RuntimeAnalyze;

internal class ActivityFaultRecoveryRegistry : IActivityFaultRecoveryRegistry
{
    private readonly List<IFaultRecovery> _analyzerCollections = new();

    public IReadOnlyList<IFaultRecovery> GetFaultRecoveryHandlers()
    {
        // This returns the stored list itself, so handlers registered later also show up to
        // earlier callers.
        return _analyzerCollections;
    }

    public void Register(Func<IFaultRecovery> faultAnalyzersRegisterCallback)
    {
        // The callback runs at once, on each call.
        _analyzerCollections.Add(faultAnalyzersRegisterCallback());
    }
}
