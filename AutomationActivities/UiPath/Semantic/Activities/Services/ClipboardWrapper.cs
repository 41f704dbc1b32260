/*
 * Exposes the WPF Clipboard through IClipboardWrapper; SetDataObject passes true, so the placed
 * data stays on the clipboard after the application exits.
 */
using System.Diagnostics.CodeAnalysis;
using System.Windows;
using UiPath.Semantic.Activities.Services.Contracts;

namespace UiPath.Semantic.Activities.Services
{
    [ExcludeFromCodeCoverage]
    internal class ClipboardWrapper : IClipboardWrapper
    {
        public object GetDataObject()
        {
            return Clipboard.GetDataObject();
        }

        public void SetDataObject(object data)
        {
            Clipboard.SetDataObject(data, true);
        }
    }
}
