/*
 * Five boolean switches for targeting; each is false until set.
 */
namespace UiPath.UIAutomationNext.API.Models;

public class TargetingSettingsDto
{
    public bool EnableSelector { get; set; }
    public bool EnableFuzzySelector { get; set; }
    public bool EnableImage { get; set; }
    public bool EnableComputerVision { get; set; }
    public bool IgnoreSelectorsWithIdx { get; set; }
}
