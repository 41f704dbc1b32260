// Stand-in for the OCR engine activity contract of the outside OCR library (UiPath.OCR.Contracts):
// the image argument (the project's UiPath.Core.Image) that the designers set on an engine.
using System.Activities;
using UiPath.Core;

namespace UiPath.OCR.Contracts
{
    public interface IOCREngineActivity
    {
        InArgument<Image> Image { get; set; }
    }
}
