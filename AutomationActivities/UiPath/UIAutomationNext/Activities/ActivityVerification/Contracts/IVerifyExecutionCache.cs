namespace UiPath.UIAutomationNext.Activities.ActivityVerification.Contracts
{
    /// <summary>
    /// What a verification strategy keeps from before the action, to compare with after it.
    /// </summary>
    internal interface IVerifyExecutionCache
    {
    }
}
