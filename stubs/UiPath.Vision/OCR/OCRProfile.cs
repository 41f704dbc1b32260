// Stand-in for the OCR engines' profile enum of the outside vision library (UiPath.Vision.OCR):
// the values the designers and settings name.
namespace UiPath.Vision.OCR
{
    public enum OCRProfile
    {
        Default,
        Plain,
        Standard,
        Document,
    }
}
