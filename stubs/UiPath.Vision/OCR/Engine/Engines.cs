// Stand-in for the outside vision library's local OCR engines (UiPath.Vision.OCR.Engine).
namespace UiPath.Vision.OCR.Engine
{
    public enum Engines
    {
        Tesseract,
        Microsoft,
    }
}
