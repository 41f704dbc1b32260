// Stand-in for BitMiracle.Docotic.LicenseManager of the PDF library, which no registry serves here.
// A licence key can only be checked by the library itself, so this stand-in accepts none: licence
// data may be added, and the library stays unlicensed, as the real one is without a valid key.
namespace BitMiracle.Docotic
{
    public static class LicenseManager
    {
        public static bool HasValidLicense => false;

        public static void AddLicenseData(string licenseData, string licensee)
        {
        }
    }
}
