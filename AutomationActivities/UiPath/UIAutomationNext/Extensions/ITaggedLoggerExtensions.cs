/*
 * Logs a chain of exceptions, from the outer one down through each InnerException. Each exception
 * is traced as an error, and its type name, message and stack trace go to the logger's Error
 * writer. A null exception logs nothing.
 */
using System;
using System.Diagnostics;
using UiPath.UIAutomationNext.Logger;

namespace UiPath.UIAutomationNext.Extensions
{
    internal static class ITaggedLoggerExtensions
    {
        public static void Exception(this ITaggedLogger logger, Exception ex)
        {
            while (ex is not null)
            {
                ex.Trace(TraceEventType.Error);
                // With no logger or Error writer, only the current exception is traced, and inner
                // exceptions are left unvisited.
                if (logger?.Error is null)
                {
                    return;
                }
                logger.Error.Write($"[{ex.GetType().Name}] - {ex.Message}");
                logger.Error.Write(ex.StackTrace);
                ex = ex.InnerException;
            }
        }
    }
}
