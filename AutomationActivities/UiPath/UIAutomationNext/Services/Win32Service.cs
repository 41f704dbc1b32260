using System;
using System.Runtime.InteropServices;
using System.Text;

namespace UiPath.UIAutomationNext.Services;

/// <summary>
/// Reads from Windows which program opens the files of an extension.
/// </summary>
internal static class Win32Service
{
    private const int AssocStrExecutable = 2;

    /// <summary>
    /// The path of the program that opens files with the extension (such as ".html"); null when
    /// none is registered or the system cannot tell.
    /// </summary>
    public static string GetSystemFileAssociation(string extension)
    {
        try
        {
            uint length = 0;
            AssocQueryString(0, AssocStrExecutable, extension, "open", null, ref length);
            if (length == 0)
                return null;

            var program = new StringBuilder((int)length);
            return AssocQueryString(0, AssocStrExecutable, extension, "open", program, ref length) == 0 ? program.ToString() : null;
        }
        catch (Exception ex) when (ex is DllNotFoundException or EntryPointNotFoundException)
        {
            return null;
        }
    }

    [DllImport("shlwapi.dll", CharSet = CharSet.Unicode)]
    private static extern uint AssocQueryString(int flags, int str, string assoc, string extra, StringBuilder result, ref uint length);
}
