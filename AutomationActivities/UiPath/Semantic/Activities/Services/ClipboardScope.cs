/*
 * Saves the clipboard's current data object when constructed and puts it back on Dispose, so a
 * caller can overwrite the clipboard inside a using block and leave it as it was; the write and
 * the restore each go through Retry with a delay of 500 and a count of 5.
 */
using UiPath.Semantic.Activities.Models;
using UiPath.Semantic.Activities.Services.Contracts;
using UiPath.UIAutomationNext.Utils;

namespace UiPath.Semantic.Activities.Services
{
    internal class ClipboardScope : IClipboardScope
    {
        private const int clipboardRetryAttemptDelay = 500;
        private const int clipboardRetryAttemptCount = 5;

        private readonly IClipboardService _clipboardService;
        private readonly object _initialData;

        public ClipboardScope(IClipboardService clipboardService)
        {
            _clipboardService = clipboardService;
            // Captured once, at construction; Dispose restores this exact object, which is null
            // with ClipboardService when reading failed.
            _initialData = _clipboardService.GetDataObject();
        }

        public void SetData(ClipboardData data)
        {
            Retry<bool>.Do(() =>
            {
                _clipboardService.SetData(data);
                // The constant return value only fits the Retry<bool> delegate shape.
                return true;
            }, clipboardRetryAttemptDelay, clipboardRetryAttemptCount);
        }

        public void Dispose()
        {
            Retry<bool>.Do(() =>
            {
                _clipboardService.SetDataObject(_initialData);
                return true;
            }, clipboardRetryAttemptDelay, clipboardRetryAttemptCount);
        }
    }
}
