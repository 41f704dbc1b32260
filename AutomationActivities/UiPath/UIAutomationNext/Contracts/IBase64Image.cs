/*
 * Settable pair of a Base64-encoded image string and its Size.
 */
using System.Drawing;

namespace UiPath.UIAutomationNext.Contracts
{
    internal interface IBase64Image
    {
        string Base64 { get; set; }
        Size Size { get; set; }
        
    }
}
