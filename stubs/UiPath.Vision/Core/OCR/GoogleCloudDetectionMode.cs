// Stand-in for the cloud OCR detection mode of the outside vision library (UiPath.Vision.Core.OCR).
namespace UiPath.Vision.Core.OCR
{
    public enum GoogleCloudDetectionMode
    {
        Document,
        Text,
    }
}
