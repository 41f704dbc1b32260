// Stand-in for the cloud OCR region enum of the outside vision library (UiPath.Vision.OCR): the
// values the designers and settings name.
namespace UiPath.Vision.OCR
{
    public enum GoogleCloudRegion
    {
        None,
        Global,
    }
}
