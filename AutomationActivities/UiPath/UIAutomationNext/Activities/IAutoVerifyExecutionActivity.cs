namespace UiPath.UIAutomationNext.Activities;

/// <summary>
/// An activity that verifies its own action when its verification options name no target.
/// </summary>
internal interface IAutoVerifyExecutionActivity : IVerifyExecutionActivity
{
}
