/*
 * Makes sure the PDF component holds a license before use. Docotic.Init returns at once if the
 * component already reports a valid license. Otherwise it reads license data from an embedded
 * resource, registers it once through PdfLicenseManager and throws a LicenseException if the
 * component still reports no valid license.
 */
using BitMiracle.Docotic;
using System.ComponentModel;
using UiPath.UIAutomationNext.Activities.Properties;

namespace UiPath.UIAutomationNext.Activities.Licensing
{
    internal static class Docotic
    {
        internal static void Init()
        {
            if (PdfLicenseManager.HasValidLicense())
            {
                return;
            }

            PdfLicenseManager.InitializeLicense(ResourceReader.ReadString(FunctionalResources.Key));
            PdfLicenseManager.EnsureValidLicense();
        }
    }

    internal static class PdfLicenseManager
    {
        private static readonly object s_lock = new();

        private static bool s_initialized = false;

        public static void InitializeLicense(string licenseData)
        {
            if (s_initialized)
            {
                return;
            }

            // Double-checked: the outer test skips the lock once initialized, and the inner one
            // stops two threads that both passed it from adding the license data twice.
            lock (s_lock)
            {
                if (s_initialized)
                {
                    return;
                }

                BitMiracle.Docotic.LicenseManager.AddLicenseData(licenseData, "Example Vendor (vendor.example)");
                // The flag is set before validation, so after a failed check later calls return
                // without adding data again, and only EnsureValidLicense reports the problem.
                s_initialized = true;
                if (!HasValidLicense())
                {
                    throw new LicenseException(typeof(BitMiracle.Docotic.LicenseManager), null, "Invalid license for the PDF component");
                }
            }
        }

        public static bool HasValidLicense()
        {
            return BitMiracle.Docotic.LicenseManager.HasValidLicense;
        }

        public static void EnsureValidLicense()
        {
            if (!HasValidLicense())
            {
                throw new LicenseException(typeof(BitMiracle.Docotic.LicenseManager), null, "Invalid license for the PDF component");
            }
        }
    }
}
