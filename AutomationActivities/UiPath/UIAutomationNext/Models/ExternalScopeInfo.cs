using System;
using System.Collections.Generic;
using System.Linq;

namespace UiPath.UIAutomationNext.Models;

/// <summary>
/// What an outside scope tells of the window it runs in, read from the dictionary of its GetInfo
/// method: the window handle, the process, or the error that kept it from one.
/// </summary>
internal class ExternalScopeInfo
{
    public int Hwnd { get; private set; }

    public int ProcessId { get; private set; }

    public string Error { get; private set; }

    /// <summary>
    /// Keys are matched by name, ignoring case; a missing or unreadable value stays 0 or null.
    /// </summary>
    public static ExternalScopeInfo Create(IReadOnlyDictionary<string, object> info) => new()
    {
        Hwnd = ToInt(Find(info, nameof(Hwnd))),
        ProcessId = ToInt(Find(info, nameof(ProcessId))),
        Error = Find(info, nameof(Error))?.ToString()
    };

    private static object Find(IReadOnlyDictionary<string, object> info, string key) =>
        info.FirstOrDefault(pair => string.Equals(pair.Key, key, StringComparison.OrdinalIgnoreCase)).Value;

    private static int ToInt(object value) => value switch
    {
        null => 0,
        IntPtr pointer => pointer.ToInt32(),
        _ => int.TryParse(value.ToString(), out var number) ? number : 0
    };
}
