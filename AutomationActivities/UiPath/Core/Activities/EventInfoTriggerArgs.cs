namespace UiPath.Core.Activities
{
    /// <summary>
    /// What a monitor hands its callback for each event it caught.
    /// </summary>
    public class EventInfoTriggerArgs
    {
        public EventInfoTriggerArgs(EventInfo eventInfo)
        {
            EventInfo = eventInfo;
        }

        public EventInfo EventInfo { get; }
    }
}
