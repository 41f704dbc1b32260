// Stand-in for the OCR engine activity contract of the outside OCR library (UiPath.OCR.Contracts):
// the image argument the designers set on an engine.
using System.Activities;
using System.Drawing;

namespace UiPath.OCR.Contracts
{
    public interface IOCREngineActivity
    {
        InArgument<Image> Image { get; set; }
    }
}
