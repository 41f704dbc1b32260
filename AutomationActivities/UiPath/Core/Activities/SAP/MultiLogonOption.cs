namespace UiPath.Core.Activities.SAP
{
    /// <summary>
    /// What the logon does when the user is already logged on in another session.
    /// </summary>
    public enum MultiLogonOption
    {
        ContinueAndEndOtherLogons,
        ContinueWithoutEndingOtherLogons,
        TerminateThisLogon,
    }
}
