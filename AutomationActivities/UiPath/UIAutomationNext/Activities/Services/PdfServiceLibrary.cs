using System;

namespace UiPath.UIAutomationNext.Activities.Services
{
    /// <summary>
    /// Tells whether the PDF library may be used: only once its licence is initialised and valid;
    /// a licence that can't be read or isn't valid leaves it off.
    /// </summary>
    internal static class PdfServiceLibrary
    {
        public static bool IsEnabled
        {
            get
            {
                try
                {
                    Licensing.Docotic.Init();
                    return true;
                }
                catch (Exception)
                {
                    return false;
                }
            }
        }
    }
}
