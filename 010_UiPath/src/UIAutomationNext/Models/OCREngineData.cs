namespace UiPath.UIAutomationNext.Models;

internal class OCREngineData
{
}
