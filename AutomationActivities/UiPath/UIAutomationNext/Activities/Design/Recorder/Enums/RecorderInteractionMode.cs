using UiPath.UIAutomationNext.Attributes;

namespace UiPath.UIAutomationNext.Activities.Design.Recorder.Enums
{
    /// <summary>
    /// Values are implicit, so PlainText is 0 and Expression is 1.
    /// </summary>
    internal enum ExpressionType
    {
        [LocalizedDisplayName("PlainText")]
        PlainText,
        [LocalizedDisplayName("ExpressionLabel")]
        Expression
    }

    /// <summary>
    /// Public, unlike the other enums here. All values are explicit, so moving members does not
    /// change their numbers.
    /// </summary>
    public enum RecorderInteractionMode
    {
        /// <summary>
        /// Auto will dynamically determine the type interaction use during a particular step. This technique
        /// does not work for all applications - therefore a user setting is provided when running the
        /// recorder in the context of <see cref="System.Activities.Presentation.Model.ModelItem"/> </summary>
        [LocalizedDisplayName("InteractionModeAuto")]
        [LocalizedDescription("InteractionModeAutoDescription")]
        Auto = -1,

        /// <summary>
        /// Hardware events are low-level system events used to simulate a user's actions. This is the
        /// default technique used as it will work successfully in the most amount of scenarios.
        /// </summary>
        [LocalizedDisplayName("InteractionModeHardwareEvents")]
        [LocalizedDescription("InteractionModeHardwareEventsDescription")]
        HardwareEvents = 0,

        /// <summary>
        /// A simulation is an interaction where mouse/keyboard actions are performed in the background.
        /// In other words, the actions will not change window focus. This technique will not work in
        /// all situations. Namely those applications that accept input through a control other than the
        /// one with window focus. This interaction mode is considered experimental.
        /// </summary>
        [LocalizedDisplayName("InteractionModeSimulate")]
        [LocalizedDescription("InteractionModeSimulateDescription")]
        Simulate = 1,

        /// <summary>
        /// Explicitly 2; keep the number when adding or reordering members.
        /// </summary>
        [LocalizedDisplayName("InteractionModeDebuggerApi")]
        [LocalizedDescription("InteractionModeDebuggerApiDescription")]
        DebuggerApi = 2,

        /// <summary>
        /// Explicitly 3; a new mode needs a number not already used, from -1 to 3.
        /// </summary>
        [LocalizedDisplayName("InteractionModeWindowMessages")]
        [LocalizedDescription("InteractionModeWindowMessagesDescription")]
        WindowMessages = 3,
    }
}
