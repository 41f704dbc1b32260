namespace UiPath.UIAutomationNext.Logger;

internal interface IBaseLogger
{
}
