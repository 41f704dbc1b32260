namespace UiPath.UIAutomationNext.Models;

internal class WordInfoModel
{
}
