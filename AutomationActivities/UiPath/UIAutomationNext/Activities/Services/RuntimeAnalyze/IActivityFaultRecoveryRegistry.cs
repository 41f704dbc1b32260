/*
 * Registry contract storing fault recovery factories as callbacks and returning the recovery
 * handlers as a read-only list.
 */
using System;
using System.Collections.Generic;

using UiPath.UIAutomationNext.Activities.Services.RuntimeAnalyze.Contracts;

namespace UiPath.UIAutomationNext.Activities.Services.RuntimeAnalyze;

internal interface IActivityFaultRecoveryRegistry
{
    void Register(Func<IFaultRecovery> faultAnalyzersRegisterCallback);

    IReadOnlyList<IFaultRecovery> GetFaultRecoveryHandlers();
}
