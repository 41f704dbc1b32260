/*
 * Adds logging overloads to IBaseLogger that append JSON-serialized arguments to a message.
 * Compiler-filled caller attributes pass the caller's file, member and line to the level's writer.
 * Each level writer may be null, and then the null-conditional call skips it entirely, including
 * evaluating and serializing the arguments.
 */
using Newtonsoft.Json;
using System.Runtime.CompilerServices;
using UiPath.UIAutomationNext.Logger;

namespace UiPath.UIAutomationNext.Activities.Design.PlatformWeb.Extensions;

internal static class BaseLoggerExtensions
{
    /// <summary>
    /// Shared Newtonsoft settings. Reference loops are skipped instead of throwing, output stays on
    /// one line, and null properties are left out, so cyclic object graphs can still be logged.
    /// </summary>
    private static JsonSerializerSettings s_settings = new JsonSerializerSettings()
    {
        ReferenceLoopHandling = ReferenceLoopHandling.Ignore,
        Formatting = Formatting.None,
        NullValueHandling = NullValueHandling.Ignore
    };

    /// <summary>
    /// Writes the full exception text from ToString, including any inner exceptions and stack
    /// trace.
    /// </summary>
    public static void Error(this IBaseLogger logger, Exception ex,
        [CallerFilePath] string filePath = "",
        [CallerMemberName] string memberName = "",
        [CallerLineNumber] int lineNumber = 0)
    {
        logger.Error?.Write(ex.ToString(), filePath, memberName, lineNumber);
    }

    public static void Warning(this IBaseLogger logger, string message, object? p1,
        [CallerFilePath] string filePath = "",
        [CallerMemberName] string memberName = "",
        [CallerLineNumber] int lineNumber = 0)
    {
        logger.Warning?.Write(message + " " + Serialize(p1), filePath, memberName, lineNumber);
    }
    public static void Debug(this IBaseLogger logger, object? p0,
        [CallerFilePath] string filePath = "",
        [CallerMemberName] string memberName = "",
        [CallerLineNumber] int lineNumber = 0)
    {
        logger.Debug?.Write(Serialize(p0), filePath, memberName, lineNumber);
    }


    public static void Debug(this IBaseLogger logger, string message, object? p1,
        [CallerFilePath] string filePath = "",
        [CallerMemberName] string memberName = "",
        [CallerLineNumber] int lineNumber = 0)
    {
        logger.Debug?.Write(message + " " + Serialize(p1), filePath, memberName, lineNumber);
    }

    /// <summary>
    /// Arguments are joined with single spaces. For example, message "m" with p1 = 1, p2 = null and
    /// p3 = "a" gives: m 1 null "a".
    /// </summary>
    public static void Debug(this IBaseLogger logger, string message, object? p1, object? p2, object? p3,
        [CallerFilePath] string filePath = "",
        [CallerMemberName] string memberName = "",
        [CallerLineNumber] int lineNumber = 0)
    {
        var m = $"{message} {Serialize(p1)} {Serialize(p2)} {Serialize(p3)}";
        logger.Debug?.Write(m, filePath, memberName, lineNumber);
    }

    public static void Verbose(this IBaseLogger logger, string message, object? p1,
        [CallerFilePath] string filePath = "",
        [CallerMemberName] string memberName = "",
        [CallerLineNumber] int lineNumber = 0)
    {
        logger.Verbose?.Write(message + " " + Serialize(p1), filePath, memberName, lineNumber);
    }

    /// <summary>
    /// A null argument becomes the text null; NullValueHandling only drops null properties inside
    /// objects.
    /// </summary>
    private static string Serialize(object? obj)
    {
        return JsonConvert.SerializeObject(obj, s_settings);
    }
}
