// Stand-in for the contract of the outside OCR library by which an OCR engine activity runs once
// without reading any image, so that its host learns which engine it is.
namespace UiPath.OCR.Contracts.Activities
{
    public interface IOCRActivityWithNoopExecution
    {
        bool NoopExecution { get; set; }
    }
}
