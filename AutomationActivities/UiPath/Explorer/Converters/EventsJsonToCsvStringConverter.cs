using Newtonsoft.Json.Linq;

using System;
using System.Globalization;
using System.Text;
using System.Windows.Data;

namespace UiPath.Explorer.Converters
{
    /// <summary>
    /// Converter that is used to convert a json to a csv string.
    /// The output is going to be a truncated version of the original string.
    /// </summary>
    internal class EventsJsonToCsvStringConverter : IValueConverter
    {
        public const int MaxDisplayableStringLength = 1000;

        private const string ToolTipParameterValue = "ToolTip";

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Any parameter other than "ToolTip", including null, gives the single-line form.
            var descriptionType = parameter as string;

            var jsonStr = value as string;

            // Only the exact text "{}" is caught here; an empty object written another way parses
            // and yields an empty string.
            if (jsonStr == null || jsonStr == "{}")
            {
                return LocalizationResources.strings.EventInspectionTool_JsonConverter_NoDataText;
            }

            JObject jdata;
            try
            {
                jdata = JObject.Parse(jsonStr);
            }
            catch (Exception)
            {
                return LocalizationResources.strings.EventInspectionTool_JsonConverter_InvalidDataText;
            }

            StringBuilder result = new StringBuilder();
            foreach (var property in jdata.Properties())
            {
                string csvText;

                if(property.Value.Type == JTokenType.Object ||
                    property.Value.Type == JTokenType.Array)
                {
                    // don't display properties that are not
                    // basic key/value pairs
                    continue;
                }

                // Formatting.None keeps JSON syntax, so string values still show their quotes,
                // e.g. "abc".
                csvText = property.Value.ToString(Newtonsoft.Json.Formatting.None);
                if (descriptionType == ToolTipParameterValue)
                {
                    result.AppendLine($"{property.Name} : {csvText}");
                }
                else
                {
                    result.Append($"{property.Name} : {csvText} , ");
                }

                // The check runs after each entry, so a long value is cut mid-entry. For example,
                // 1,200 characters are cut to the first 1,000, then "..." makes 1,003.
                if (result.Length > MaxDisplayableStringLength)
                {
                    // do not display the entire string
                    // this can be used for the Tooltip / Selection Popup OutputProperties
                    result.Remove(MaxDisplayableStringLength, result.Length - MaxDisplayableStringLength);
                    result.Append("...");

                    // Returning here skips the trailing-separator removal below, so the text ends
                    // with "..." and not a separator.
                    return result.ToString();
                }
            }

            // remove the last comma & end of line
            if (result.Length > Environment.NewLine.Length)
            {
                // This always removes Environment.NewLine.Length characters, whichever separator
                // was appended.
                result.Remove(result.Length - Environment.NewLine.Length, Environment.NewLine.Length);
            }

            return result.ToString();
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // The conversion is one-way; returning DoNothing leaves the source unchanged.
            return System.Windows.Data.Binding.DoNothing;
        }
    }
}
