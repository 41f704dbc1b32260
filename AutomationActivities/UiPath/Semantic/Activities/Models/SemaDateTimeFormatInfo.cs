/*
 * Pairs a date format string with the DateTimeFormatInfo used to read it; only the format string
 * is serialized to JSON.
 */
using System.Globalization;
using Newtonsoft.Json;

namespace UiPath.Semantic.Activities.Models;

internal class SemaDateTimeFormatInfo
{
    [JsonIgnore]
    public DateTimeFormatInfo FormatInfo { get; }
        
    public string Format { get; }
        
    public SemaDateTimeFormatInfo(string format, DateTimeFormatInfo formatInfo)
    {
        Format = format;
        FormatInfo = formatInfo;
    }
}
