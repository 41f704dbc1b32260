/*
 * Builds the message shown when the local driver version does not match the remote ones, and maps
 * package versions back to driver versions. A static table maps each driver version string to the
 * UiPath.UIAutomation.Activities versions listed for it. Before lookup, driver versions have
 * underscores turned into dots and are lowercased. Remote drivers found in the table are reported
 * as their package versions, and unknown drivers are reported as raw driver versions under the
 * UiPath heading. Each group is sorted newest first by the nested wrapper, which parses only the
 * part before any dash but keeps the full text for display. Nothing here changes the table after
 * its initializer, so callers need no particular order of calls.
 */
using System; using System.Collections.Generic; using System.Linq; namespace UiPath.UIAutomationNext.Services { internal static class RemoteErrorBuilder { private class VersionString { public Version VersionValue { get; private set; } public string StringValue { get; private set; } public static bool TryParse(string stringValue, out VersionString versionString) { if (Version.TryParse(RemoveVersionSuffix(stringValue), out var result)) { versionString = new VersionString { VersionValue = result, StringValue = stringValue }; return true; } versionString = null; return false; } private static string RemoveVersionSuffix(string stringValue) { if (stringValue.IsNullOrEmpty()) { return stringValue; } int dashIndex = stringValue.IndexOf('-'); if (dashIndex >= 0) { return stringValue.Substring(0, dashIndex); } return stringValue; } } private const string UIAutomationPackage = "UiPath.UIAutomation.Activities"; private const string UIPathPackage = "UiPath"; private static readonly Dictionary<string, string[]> s_driverToUiaMapping = new Dictionary<string, string[]> { 
        { "9.0.6877.24355", new string[1] { "18.3.6877.28298" } }, 
        { "9.0.6893.27943", new string[1] { "18.3.6897.22543" } }, 
        { "9.0.6962.24417", new string[1] { "18.3.6962.28967" } }, 
        { "10.0.6913.22031", new string[1] { "18.4.2" } }, 
        { "10.0.6929.25268", new string[1] { "18.4.3" } }, 
        { "10.0.6992.20526", new string[1] { "18.4.4" } }, 
        { "10.0.7020.22745", new string[1] { "18.4.5" } }, 
        { "10.0.7194.26789", new string[1] { "18.4.6" } }, 
        { "10.0.7445.17204", new string[1] { "18.4.7" } }, 
        { "10.0.7772.19184", new string[1] { "18.4.8" } }, 
        { "10.0.6957.21531", new string[2] { "19.1.0", "19.2.0" } }, 
        { "10.0.7004.31775", new string[1] { "19.3.0" } }, 
        { "19.4.7054.14370", new string[1] { "19.4.1" } }, 
        { "19.4.7068.19937", new string[1] { "19.4.2" } }, 
        { "19.5.7079.28746", new string[1] { "19.5.0" } }, 
        { "19.6.7108.25473", new string[1] { "19.6.0" } }, 
        { "19.7.7128.27029", new string[1] { "19.7.0" } }, 
        { "19.8.7173.31251-ce", new string[1] { "19.8.0-ce" } }, 
        { "19.10.7230.26901", new string[1] { "19.10.0-ce" } }, 
        { "19.10.7243.31457", new string[1] { "19.10.1" } }, 
        { "19.10.7275.19994", new string[1] { "19.11.0" } }, 
        { "19.10.7312.25504", new string[2] { "19.11.1", "19.11.2" } }, 
        { "19.10.7452.28108", new string[1] { "19.11.3" } }, 
        { "19.10.7601.15369", new string[2] { "19.11.4", "19.11.5" } }, 
        { "20.4.7422.14731", new string[1] { "20.4.1" } }, 
        { "20.4.7472.17184", new string[1] { "20.4.2" } }, 
        { "20.4.7537.15740", new string[1] { "20.4.3" } }, 
        { "20.10.7585.27318", new string[2] { "20.10.5", "20.10.6" } }, 
        { "20.10.7641.24102", new string[3] { "20.10.7", "20.10.8", "20.10.9" } }, 
        { "20.10.7810.17763", new string[1] { "20.10.10" } }, 
        { "20.10.7992.24819", new string[1] { "20.10.11" } }, 
        { "20.10.8242.23238", new string[1] { "20.10.12" } }, 
        { "20.10.8363.32849", new string[1] { "20.10.13" } }, 
        { "20.10.8558.20688", new string[1] { "20.10.14" } }, 
        { "20.10.8676.29744", new string[1] { "20.10.15" } }, 
        { "20.12.7654.25299-preview", new string[1] { "20.12.0-preview" } }, 
        { "21.2.21.21935-preview", new string[1] { "21.2.0-preview" } }, 
        { "21.4.23.31065", new string[2] { "21.4.2", "21.4.3" } }, 
        { "21.4.25.3292", new string[1] { "21.4.4" } }, 
        { "21.6.26.797-preview", new string[1] { "21.6.1-preview" } }, 
        { "21.8.27.26297-preview", new string[1] { "21.8.0-preview" } }, 
        { "21.10.29.3267", new string[1] { "21.10.0-preview" } }, 
        { "21.10.30.14397", new string[2] { "21.10.1", "21.10.2" } }, 
        { "21.10.30.58966", new string[1] { "21.10.3" } }, 
        { "21.10.32.57908", new string[1] { "21.10.4" } }, 
        { "21.10.34.30369", new string[1] { "21.10.5" } }, 
        { "21.10.40.21933", new string[1] { "21.10.6" } }, 
        { "21.10.42.64905", new string[1] { "21.10.7" } }, 
        { "21.10.49.13436", new string[1] { "21.10.8" } }, 
        { "21.10.60.24919", new string[1] { "21.10.9" } }, 
        { "21.10.67.58666", new string[1] { "21.10.10" } }, 
        { "21.12.33.43972-preview", new string[1] { "21.12.0-preview" } }, 
        { "22.2.36.24289-preview", new string[1] { "22.2.0-preview" } }, 
        { "22.4.37.57963", new string[1] { "22.4.0-preview" } }, 
        { "22.4.38.42025", new string[6] { "22.4.1-preview", "22.4.2-preview", "22.4.3", "22.4.4", "22.4.5", "22.4.6" } }, 
        { "22.4.42.61951", new string[1] { "22.4.7" } }, 
        { "22.4.52.11405", new string[1] { "22.4.8" } }, 
        { "22.4.60.25939", new string[1] { "22.4.9" } }, 
        { "22.4.62.58438", new string[1] { "22.4.10" } }, 
        { "22.4.67.58669", new string[2] { "22.4.11", "22.4.12" } }, 
        { "22.5.39.9923-preview", new string[1] { "22.5.0-preview" } }, 
        { "22.6.42.9619-preview", new string[2] { "22.7.0-preview", "22.7.1-preview" } }, 
        { "22.8.43.58402-preview", new string[1] { "22.8.0-preview" } }, 
        { "22.10.45.28867", new string[1] { "22.10.0-preview" } }, 
        { "22.10.46.47635", new string[3] { "22.10.1", "22.10.2", "22.10.3" } }, 
        { "22.10.49.23", new string[1] { "22.10.4" } }, 
        { "22.10.52.8892", new string[1] { "22.10.5" } }, 
        { "22.10.59.14500", new string[1] { "22.10.6" } }, 
        { "22.10.60.25726", new string[2] { "22.10.7", "22.10.8" } }, 
        { "22.10.67.59238", new string[1] { "22.10.9" } }, 
        { "22.10.48.42744", new string[1] { "22.11.0-preview" } }, 
        { "22.12.50.54269-preview", new string[1] { "22.12.0-preview" } }, 
        { "23.2.50.65170-alpha", new string[1] { "23.1.0-preview" } }, 
        { "23.2.53.53687-preview", new string[1] { "23.2.0-preview" } }, 
        { "23.4.56.1490", new string[2] { "23.4.0-preview", "23.4.1-preview" } }, 
        { "23.4.56.46956", new string[1] { "23.4.2-preview" } }, 
        { "23.4.57.3408", new string[3] { "23.4.3", "23.4.4", "23.4.5" } }, 
        { "23.4.59.15687", new string[1] { "23.4.6" } }, 
        { "23.4.60.24910", new string[1] { "23.4.7" } }, 
        { "23.4.62.63011", new string[1] { "23.4.8" } }, 
        { "23.4.67.58671", new string[1] { "23.4.9" } }
};

        /// <summary>
        /// The five format arguments go to the resource string in this order: the activities
        /// package name, its running version, the UiPath name, the canonical local driver version
        /// and the multi-line list of compatible packages. All but the list are wrapped in bold
        /// tags.
        /// </summary>
        public static string GetDriverVersionMismatchError(string localDriverVersion, IEnumerable<string> remoteDriverVersions)
        {
            // Takes the version from this assembly's own metadata rather than from the table.
            string currentUiAutomationVersion = GetCurrentUiAutomationVersion();
            string canonicalDriverVersion = GetCanonicalDriverVersion(localDriverVersion);
            string compatiblePackageVersions = GetCompatiblePackageVersions(remoteDriverVersions);
            return string.Format(UiPath.UIAutomationNext.Properties.UiPath_UIAutomationNext.RemoteDriverVersionMismatch, ToBold("UiPath.UIAutomation.Activities"), ToBold(currentUiAutomationVersion), ToBold("UiPath"), ToBold(canonicalDriverVersion), compatiblePackageVersions);
        }

        public static string GetCurrentUiAutomationVersion()
        {
            Version version = typeof(RemoteErrorBuilder).Assembly.GetName().Version;
            return string.Format("{0}.{1}.{2}", version.Major, version.Minor, version.Build);
        }

        /// <summary>
        /// Reverse lookup: returns the first table key whose array contains the exact string, for
        /// example "20.10.8" gives "20.10.7641.24102". The match is case-sensitive and includes
        /// suffixes such as "-preview". When nothing matches, FirstOrDefault yields a default pair
        /// and the result is null.
        /// </summary>
        public static string GetRemoteRuntimeVersion(string uiaVersion)
        {
            return s_driverToUiaMapping.FirstOrDefault((KeyValuePair<string, string[]> kvp) => kvp.Value.Contains(uiaVersion)).Key;
        }

        /// <summary>
        /// For example, a remote "21_10_30_14397" becomes "21.10.30.14397" and contributes
        /// "21.10.1" and "21.10.2". An unknown driver is kept in its canonical form for the UiPath
        /// line.
        /// </summary>
        private static string GetCompatiblePackageVersions(IEnumerable<string> remoteDriverVersions)
        {
            List<string> uiAutomationVersions = new List<string>();
            List<string> unmappedDriverVersions = new List<string>();
            foreach (string remoteDriverVersion in remoteDriverVersions)
            {
                string canonicalDriverVersion = GetCanonicalDriverVersion(remoteDriverVersion);
                string[] compatibleUiAutomationVersions = GetCompatibleUiAutomationVersions(canonicalDriverVersion);
                if (compatibleUiAutomationVersions.Length == 0)
                {
                    unmappedDriverVersions.Add(canonicalDriverVersion);
                }
                else
                {
                    uiAutomationVersions.AddRange(compatibleUiAutomationVersions);
                }
            }
            // Both lists are sorted newest first. Any string that fails to parse as a Version is
            // silently omitted from the message, and duplicates are kept, so two remote drivers
            // mapping to the same package uiAutomationVersions it twice.
            uiAutomationVersions = SortVersionsDescending(uiAutomationVersions);
            unmappedDriverVersions = SortVersionsDescending(unmappedDriverVersions);
            // Joining always inserts a newline, so when one group is empty the result has a blank
            // leading or trailing line, and when both are empty it is just the newline.
            return string.Join(Environment.NewLine, FormatPackageVersions("UiPath.UIAutomation.Activities", uiAutomationVersions), FormatPackageVersions("UiPath", unmappedDriverVersions));
        }

        private static string[] GetCompatibleUiAutomationVersions(string targetDriverVersion)
        {
            // A missing key leaves value null, which is turned into an empty array so the caller
            // can test Length instead of null. The input is already lowercased by the canonical
            // step, so keys with suffixes such as "-ce" match only because they are stored
            // lowercase.
            s_driverToUiaMapping.TryGetValue(targetDriverVersion.ToLowerInvariant(), out var value);
            return value ?? Array.Empty<string>();
        }

        /// <summary>
        /// Parsing ignores everything from the first dash, so "19.8.7173.31251-ce" sorts as
        /// 19.8.7173.31251 but is returned with "-ce". Version.TryParse needs two to four numeric
        /// parts. OrderByDescending is stable, so "22.4.1-preview" and a plain "22.4.1" would keep
        /// their input order.
        /// </summary>
        private static List<string> SortVersionsDescending(IEnumerable<string> versionStrings)
        {
            List<VersionString> list = new List<VersionString>();
            foreach (string versionsString in versionStrings)
            {
                if (VersionString.TryParse(versionsString, out var versionString))
                {
                    list.Add(versionString);
                }
            }
            return (from x in list.OrderByDescending((VersionString x) => x.VersionValue)
                    select x.StringValue).ToList();
        }

        private static string FormatPackageVersions(string packageName, IEnumerable<string> versions)
        { 
            // Returns an empty string for an empty group so that no bare package heading is
            // printed. Otherwise the output is the bold name, a newline, four spaces and a
            // comma-separated list, such as "    21.10.2, 21.10.1".
            string str = string.Join(", ", versions);
            if (string.IsNullOrWhiteSpace(str))
            {
                return string.Empty;
            }
            return ToBold(packageName) + Environment.NewLine + "    " + str;
        }

        private static string GetCanonicalDriverVersion(string driverVersion)
        {
            // Underscores become dots so the value matches the table keys, and lowercasing makes
            // suffix matching case-insensitive. A null input throws here, because Replace is
            // called on it.
            return driverVersion.Replace('_', '.').ToLowerInvariant();
        }

        /// <summary>
        /// Declared as an extension method but called only in plain form. It wraps the value in
        /// HTML bold tags with no escaping, so the resource text must be rendered somewhere that
        /// understands these tags.
        /// </summary>
        private static string ToBold(this string value)
        {
            return "<b>" + value + "</b>";
        }
    }
}
