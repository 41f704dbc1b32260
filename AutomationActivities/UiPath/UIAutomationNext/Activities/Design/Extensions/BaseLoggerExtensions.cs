/*
 * Adds IBaseLogger extensions that build one message string from an exception or from a text plus
 * objects. Each passes that string, with the caller's file, member and line filled in by the
 * compiler, to the writer for its level. Objects become compact JSON through one shared settings
 * instance. Every method calls its writer through the null-conditional operator, so when a level's
 * writer is null nothing is logged and the arguments, including the JSON serialization, are never
 * evaluated.
 */
using Newtonsoft.Json;
using System.Runtime.CompilerServices;
using UiPath.UIAutomationNext.Logger;

namespace UiPath.UIAutomationNext.Activities.Design.Extensions;

internal static class BaseLoggerExtensions
{
    /// <summary>
    /// Reference loops are skipped instead of throwing, null members are omitted and output stays
    /// on one line, so a cyclic object graph still yields a log entry.
    /// </summary>
    private static JsonSerializerSettings s_settings = new JsonSerializerSettings { ReferenceLoopHandling = ReferenceLoopHandling.Ignore, Formatting = Formatting.None, NullValueHandling = NullValueHandling.Ignore };

    /// <summary>
    /// Writes ex.ToString(), which carries the exception type, message, inner exceptions and stack
    /// trace; the caller-info parameters are meant to be left at their defaults.
    /// </summary>
    public static void Error(this IBaseLogger logger, Exception ex, [CallerFilePath] string filePath = "", [CallerMemberName] string memberName = "", [CallerLineNumber] int lineNumber = 0) => logger.Error?.Write(ex.ToString(), filePath, memberName, lineNumber);

    public static void Warning(this IBaseLogger logger, string message, Object p1, [CallerFilePath] string filePath = "", [CallerMemberName] string memberName = "", [CallerLineNumber] int lineNumber = 0) => logger.Warning?.Write(message + " " + Serialize(p1), filePath, memberName, lineNumber);

    public static void Debug(this IBaseLogger logger, Object p0, [CallerFilePath] string filePath = "", [CallerMemberName] string memberName = "", [CallerLineNumber] int lineNumber = 0) => logger.Debug?.Write(Serialize(p0), filePath, memberName, lineNumber);

    /// <summary>
    /// Example: message "Found" with p1 = new { Id = 3 } writes Found {"Id":3}; a null p1
    /// serializes to the text null.
    /// </summary>
    public static void Debug(this IBaseLogger logger, string message, Object p1, [CallerFilePath] string filePath = "", [CallerMemberName] string memberName = "", [CallerLineNumber] int lineNumber = 0) => logger.Debug?.Write(message + " " + Serialize(p1), filePath, memberName, lineNumber);

    //Helper methods
    public static void Debug(this IBaseLogger logger, string message, Object p1, Object p2, Object p3, [CallerFilePath] string filePath = "", [CallerMemberName] string memberName = "", [CallerLineNumber] int lineNumber = 0) => logger.Debug?.Write($"{message} {Serialize(p1)} {Serialize(p2)} {Serialize(p3)}", filePath, memberName, lineNumber);

    public static void Verbose(this IBaseLogger logger, string message, Object p1, [CallerFilePath] string filePath = "", [CallerMemberName] string memberName = "", [CallerLineNumber] int lineNumber = 0) => logger.Verbose?.Write(message + " " + Serialize(p1), filePath, memberName, lineNumber);

    private static string Serialize(object obj) => JsonConvert.SerializeObject(obj, s_settings);
}
