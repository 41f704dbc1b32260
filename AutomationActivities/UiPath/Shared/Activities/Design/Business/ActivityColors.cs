/*
 * Holds display color strings for each activity family, from Excel and Mail to the Google and
 * OneDrive families.
 */
namespace UiPath.Shared.Activities.Design.Business
{
    /// <summary>
    /// Each value is a "#RRGGBB" string with six hex digits and no alpha component.
    /// </summary>
    internal static class ActivityColors
    {
        public const string Excel = "#008575";
        public const string Mail = "#1A77BC";
        public const string Csv = "#1FA384";
        public const string System = "#5959FF";
        public const string AutomationX = "#FF5E24";
        public const string Word = "#446CBB";
        public const string Common = "#CC8500";
        public const string PowerPoint = "#B35037";
        public const string SAP = "#B4442C";
        public const string GoogleSheets = "#1AA27E";
        public const string GoogleDrive = "#BB9E00";
        public const string GoogleDocs = "#4285F4";
        public const string OneDriveSharePoint = "#02A0D4";
    }
}
