// Stand-in for the OCR activity contract of the outside OCR library: the options that an OCR
// engine activity was configured with.
using System.Collections.Generic;

namespace UiPath.OCR.Contracts.Activities
{
    public interface IOCRActivity
    {
        IDictionary<string, object> GetOptions();
    }
}
