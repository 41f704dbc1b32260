/*
 * Exposes a designer's target control; SelectDatesInCalendarDesigner returns its TargetSelector.
 */
namespace UiPath.Core.Activities.Design.SAP
{
    public interface ISAPActivityTargetControl
    {
        BaseTargetControl TargetControl { get; }
    }
}
