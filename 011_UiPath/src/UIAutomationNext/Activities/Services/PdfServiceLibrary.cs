using System;
using System.ComponentModel;

namespace UiPath.UIAutomationNext.Activities.Services
{
    /// <summary>
    /// Tells whether the PDF library may be used: only once its licence is initialised and valid.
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
                catch (LicenseException)
                {
                    return false;
                }
            }
        }
    }
}
