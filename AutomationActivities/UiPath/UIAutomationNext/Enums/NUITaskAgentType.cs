namespace UiPath.UIAutomationNext.Enums
{
    /// <summary>
    /// Who carries out a UI task: the agent that drives a browser, the agent that sees and acts
    /// on any screen, or the assistant that turns the task into activities.
    /// </summary>
    public enum NUITaskAgentType
    {
        Browser,
        MultimodalAgent,
        Wingman
    }
}
