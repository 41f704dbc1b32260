// Stand-in for UiPath.OCR.Activities.Engine.UiPath_OCR, the OCR activities package's strings: the
// two messages the recorder shows when a mobile device has no usable OCR engine.
namespace UiPath.OCR.Activities.Engine
{
    internal static class UiPath_OCR
    {
        public static string NoEngine_DriverErrorDescriptorMessage => "No OCR engine is installed.";

        public static string OCREngineUnavailable_DriverErrorDescriptorMessageFormat => "The OCR engine {0} is not available.";
    }
}
