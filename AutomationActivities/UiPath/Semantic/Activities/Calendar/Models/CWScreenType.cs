/*
 * Bit flags for screen kinds that combine, e.g. Days | Months is 3.
 */
using System;

namespace UiPath.Semantic.Activities.Calendar.Models;

[Flags]
internal enum CWScreenType
{
    None = 0,
    Days = 1,
    Months = 2,
    Years = 4
}
