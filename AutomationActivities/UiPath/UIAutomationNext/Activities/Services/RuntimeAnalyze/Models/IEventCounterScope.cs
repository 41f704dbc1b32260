namespace UiPath.UIAutomationNext.Activities.Services.RuntimeAnalyze.Models;

/// <summary>
/// Counts the events of the machine while an activity runs, for the data collected about the run.
/// </summary>
internal interface IEventCounterScope
{
}
