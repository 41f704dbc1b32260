/*
 * Exposes elapsed and total milliseconds, as doubles, for a window comparison guard.
 */
namespace UiPath.UIAutomationNext.Activities.Design.Helpers
{
    internal interface IWindowComparisonGuardArgs
    {
        double ElapsedMilliseconds { get; }

        public double TotalMilliseconds { get; }
    }
}
