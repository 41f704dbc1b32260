namespace UiPath.UIAutomationNext.Enums
{
    public enum NMultiLogonOption
    {
        /// <summary>
        /// It is the only member and is 0, so an unset option is UseExisting.
        /// </summary>
        UseExisting,
    }
}
