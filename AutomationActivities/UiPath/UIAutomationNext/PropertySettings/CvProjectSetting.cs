/*
 * Names one group of project settings; member order fixes their implicit integer values.
 */
using UiPath.UIAutomationNext.Attributes;

namespace UiPath.UIAutomationNext.PropertySettings
{
    enum CvProjectSetting
    {
        Server,
        ApiKey,
        UseLocalServer,
        CaptionStyleImageName,
        ExtractionMethodImageName,
        ScalingFactor,
        EnableInvertColour
    }
}
