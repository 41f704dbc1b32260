namespace UiPath.UIAutomationNext.Enums
{
    public enum NExecutionWorld
    {
        /// <summary>
        /// Page is the only member, so it is also the default world.
        /// </summary>
        Page,
    }
}
