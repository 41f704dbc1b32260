// Stand-in for the native automation driver's UiMobileOCRSetting COM interface (the driver's type
// library is not here): one OCR engine the driver offers for a mobile device's screen.
namespace UiPath
{
    public interface UiMobileOCRSetting
    {
        bool IsInstalled { get; }

        string DisplayConfiguration { get; }
    }
}
