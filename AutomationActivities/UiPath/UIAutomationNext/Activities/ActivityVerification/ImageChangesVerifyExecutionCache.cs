/*
 * Holds the state that the image-change strategy carries from before execution into verification:
 * the located node and its initial screenshot. Dispose releases the bitmap once. The finalizer
 * only drops the reference without disposing it, and Node is never disposed here.
 */
using System;
using System.Drawing;
using UiPath.UIAutomationNext.Activities.ActivityVerification.Contracts;
using UiPath.UIAutomationNext.Contracts;

namespace UiPath.UIAutomationNext.Activities.ActivityVerification
{
    internal class ImageChangesVerifyExecutionCache : IVerifyExecutionCache, IDisposable
    {
        public bool IsDisposed { get; private set; }

        public Bitmap InitialImage { get; set; }

        public IUiNodeX Node { get; set; }

        ~ImageChangesVerifyExecutionCache()
        {
            Dispose(false);
        }

        public void Dispose()
        {
            Dispose(disposing: true);
            GC.SuppressFinalize(this);
        }

        protected virtual void Dispose(bool disposing)
        {
            if (IsDisposed)
            {
                return;
            }

            if (disposing)
            {
                InitialImage?.Dispose();
            }

            InitialImage = null;

            IsDisposed = true;
        }
    }
}
