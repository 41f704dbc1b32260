/*
 * Parses and prints spreadsheet addresses with an optional sheet name, such as "Sheet1!A1:B2" or
 * "C3".
 */
using System.Text.RegularExpressions;

namespace UiPath.Semantic.Activities.Models;

internal record SheetRangeAddress(string? SheetName, string Address)
{
    /// <summary>
    /// Column letters must be uppercase and rows cannot start with 0; the sheet is whatever
    /// precedes the first '!'.
    /// </summary>
    private const string SheetRangeRegex = @"^(?<sheet>[^!]+!)?(?<from>[A-Z]+[1-9][0-9]*)(?<to>\:[A-Z]+[1-9][0-9]*)?$";

    public static bool TryParse(string rangeStr, out SheetRangeAddress? range)
    {
        var match = Regex.Match(rangeStr, SheetRangeRegex);
        if (!match.Success)
        {
            range = null;
            return false;
        }

        // "Sheet1!A1:B2" splits at the '!' into sheet "Sheet1" and address "A1:B2"; with no '!'
        // the whole string is the address and the sheet is null.
        var sheetSep = rangeStr.IndexOf('!');
        range = sheetSep >= 0
            ? new SheetRangeAddress(rangeStr[..sheetSep], rangeStr[(sheetSep + 1)..])
            : new SheetRangeAddress(null, rangeStr);
        return true;
    }

    public override string ToString() => string.IsNullOrEmpty(SheetName) ? Address : $"{SheetName}!{Address}";
}
