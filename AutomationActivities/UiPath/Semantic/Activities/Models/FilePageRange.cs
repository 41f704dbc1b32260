/*
 * Holds an inclusive page range with zero-based pages inside and one-based text outside, such as
 * "3" or "3-5".
 */
using System;
using System.Linq;

namespace UiPath.Semantic.Activities.Models;

internal record FilePageRange(int StartPage, int EndPage)
{
    public int Count => EndPage - StartPage + 1;
    
    /// <summary>
    /// StartPage 2 and EndPage 4 print "3-5"; a single page prints only its number.
    /// </summary>
    public override string ToString() => StartPage == EndPage ? $"{StartPage + 1}" : $"{StartPage + 1}-{EndPage + 1}";

    public static bool TryParse(string rangeStr, out FilePageRange? range)
    {
        // " 3 - 5 " is trimmed into 2 to 4, Count 3, and "3" gives 2 to 2; more than one dash or a
        // non-number fails with a null range.
        var items = rangeStr.Split('-').Select(x => x.Trim()).ToList();
        if (items.Count == 1 && int.TryParse(items[0], out var page))
        {
            range = new FilePageRange(page - 1, page - 1);
            return true;
        }

        if (items.Count == 2 && int.TryParse(items[0], out var start) && int.TryParse(items[1], out var end))
        {
            range = new FilePageRange(start - 1, end - 1);
            return true;
        }

        range = null;
        return false;
    }
}
