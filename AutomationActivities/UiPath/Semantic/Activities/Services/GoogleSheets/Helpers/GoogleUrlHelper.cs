/*
 * Pulls identifiers out of Google Sheets URLs: the spreadsheet ID from the path and the sheet ID
 * from a "gid" parameter. GetSpreadsheetId cuts the path text that follows "/spreadsheets/d/".
 * GetSheetId looks in the query string first, then in the fragment. Blank or unusable input gives
 * null, or 0 for the sheet ID.
 */
namespace UiPath.Semantic.Activities.Services.GoogleSheets.Helpers;

/// <summary>
/// Provides methods that work with Google URLs.
/// </summary>
sealed class GoogleUrlHelper
{
    /// <summary>
    /// Extracts the spreadsheet ID from a Google Sheets URL.
    /// </summary>
    /// <param name="url">The URL to get the spreadsheet ID from.</param>
    public static string GetSpreadsheetId (string url) => GetFromUrl (url, "/spreadsheets/d/", "/", true);


    /// <summary>
    /// Extracts the sheet ID from a Google Sheets URL.
    /// </summary>
    /// <param name="url">The URL to get the sheet ID from.</param>
    public static int GetSheetId (string url)
    {
        // The query wins over the fragment, so "...edit?gid=12#gid=34" gives 12. A missing or
        // non-numeric value fails int.TryParse and falls through to the next source, ending at 0.
        if (int.TryParse(GetQueryParamFromUrl(url, "gid"), out var result)) return result;
        if (int.TryParse(GetFragmentFromUrl(url, "gid"), out result)) return result;
        return 0;
    }

    private static string GetQueryParamFromUrl(string url, string paramName)
    {
        // Relative URLs are rejected because Uri.Query and Uri.Fragment are only available on
        // absolute URIs.
        if (string.IsNullOrWhiteSpace(url) || !Uri.TryCreate(url, UriKind.RelativeOrAbsolute, out Uri uri) || !uri.IsAbsoluteUri)
            return null;

        string query = uri.Query.Trim('?');
        if (string.IsNullOrWhiteSpace(query))
            return null;

        var queryParams = query.Split('&');
        foreach (var param in queryParams)
        {
            // Only exact key=value pairs count: "gid" alone or "a=b=c" is skipped. Keys match
            // case-insensitively, the first match wins, and the value is returned without
            // decoding.
            var parts = param.Split('=');
            if (parts.Length == 2)
            {
                var key = parts[0];
                var value = parts[1];

                if (key.Equals(paramName, StringComparison.OrdinalIgnoreCase))
                    return value;
            }
        }

        return null;
    }

    private static string GetFragmentFromUrl(string url, string fragmentName)
    {
        if (string.IsNullOrWhiteSpace(url) || !Uri.TryCreate(url, UriKind.RelativeOrAbsolute, out Uri uri) || !uri.IsAbsoluteUri)
            return null;

        string fragment = uri.Fragment.Trim('#');
        if (string.IsNullOrWhiteSpace(fragment))
            return null;

        var fragments = fragment.Split('&');
        foreach (var frag in fragments)
        {
            // Fragment pairs are parsed the same way as query pairs, so "#gid=0" yields "0".
            var parts = frag.Split('=');
            if (parts.Length == 2)
            {
                var key = parts[0];
                var value = parts[1];

                if (key.Equals(fragmentName, StringComparison.OrdinalIgnoreCase))
                    return value;
            }
        }

        return null;
    }

    private static string GetFromUrl (string url, string prefix, string suffix, bool suffixRequired)
    {
        if (string.IsNullOrWhiteSpace(url))
            return null;

        var tokenStartIndex = url.IndexOf(prefix, StringComparison.OrdinalIgnoreCase);

        if (tokenStartIndex == -1)
            return null;

        tokenStartIndex += prefix.Length;
        var tokenEndIndex = url.IndexOf(suffix, tokenStartIndex, StringComparison.OrdinalIgnoreCase);

        if (tokenEndIndex == -1)
        {
            // With the suffix required, "…/spreadsheets/d/abc123" with no trailing slash yields
            // null rather than the rest of the URL.
            if (suffixRequired)
                return null;
            tokenEndIndex = url.Length;
        }

        var result = url.Substring(tokenStartIndex, tokenEndIndex - tokenStartIndex);

        // An empty token, as in "/spreadsheets/d//", also becomes null.
        return !string.IsNullOrWhiteSpace(result) ? result : null;
    }
}
