/*
 * Combinable flags for analyzer collections; None has the implicit value zero.
 */
using System;

namespace UiPath.UIAutomationNext.Activities.Services.RuntimeAnalyze;

[Flags]
internal enum ActivityFaultAnalyzerCollectionFlags
{
    None,
    ExecuteAll = 1 << 0,
    SkipWhenPopupDetected = 1 << 1,
    SkipWhenAppIsMinimized = 1 << 2
}
