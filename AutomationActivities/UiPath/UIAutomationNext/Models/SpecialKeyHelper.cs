using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;

namespace UiPath.UIAutomationNext.Models;

/// <summary>
/// The special keys written in typed text: [k(key)] presses a key, [d(key)] and [u(key)] hold it
/// down and release it, "[[" is a plain "[". Key names are the names of <see cref="SpecialKey"/>,
/// in any case.
/// </summary>
internal static class SpecialKeyHelper
{
    private static readonly Regex s_marker = new Regex(@"\[\[|\[([kdu])\(([^)]*)\)\]", RegexOptions.IgnoreCase | RegexOptions.Compiled);

    // Keys that share a code have alias names; a key is written by the first name declared for its code.
    private static readonly Dictionary<SpecialKey, string> s_names = typeof(SpecialKey)
        .GetFields(BindingFlags.Public | BindingFlags.Static)
        .GroupBy(field => (SpecialKey)field.GetValue(null))
        .ToDictionary(group => group.Key, group => group.First().Name);

    /// <summary>
    /// The tokens of the text in order; a marker whose key is no special key stays text. Null or
    /// empty text has no tokens.
    /// </summary>
    public static IEnumerable<TokenInfo> Split(string input)
    {
        var tokens = new List<TokenInfo>();
        if (string.IsNullOrEmpty(input))
        {
            return tokens;
        }

        var position = 0;
        foreach (Match match in s_marker.Matches(input))
        {
            if (match.Index > position)
            {
                var text = input.Substring(position, match.Index - position);
                tokens.Add(new TextTokenInfo(text, text));
            }

            if (match.Value == "[[")
            {
                tokens.Add(new TextTokenInfo(match.Value, "["));
            }
            else if (TryParseKey(match.Groups[2].Value, out var key))
            {
                tokens.Add(new SpecialKeyTokenInfo(match.Value, char.ToLowerInvariant(match.Groups[1].Value[0]), key));
            }
            else
            {
                tokens.Add(new TextTokenInfo(match.Value, match.Value));
            }

            position = match.Index + match.Length;
        }

        if (position < input.Length)
        {
            var text = input.Substring(position);
            tokens.Add(new TextTokenInfo(text, text));
        }

        return tokens;
    }

    /// <summary>The text typed by the tokens, without their special keys.</summary>
    public static string TextOnly(this IEnumerable<TokenInfo> tokens)
    {
        return string.Concat(tokens.OfType<TextTokenInfo>().Select(t => t.Value));
    }

    public static bool IsSpecialKeyUsed(string input) => Split(input).Any(t => t is SpecialKeyTokenInfo);

    /// <summary>
    /// The text with each special key marker replaced by its key's name: "[k(enter)]" gives "enter".
    /// </summary>
    public static string RemoveSpecialKeyMarkers(string input)
    {
        if (string.IsNullOrEmpty(input))
        {
            return input;
        }

        return string.Concat(Split(input).Select(t => t is SpecialKeyTokenInfo ? s_marker.Match(t.Text).Groups[2].Value : ((TextTokenInfo)t).Value));
    }

    /// <summary>The descriptions of the special keys, each once, in the order of the keys.</summary>
    public static IEnumerable<string> GetDescriptionsList()
    {
        return Enum.GetNames(typeof(SpecialKey)).Select(GetDescription).Distinct();
    }

    /// <summary>The name of the first special key with this description; null when none has it.</summary>
    public static string GetNameFromDescription(string description)
    {
        return Enum.GetNames(typeof(SpecialKey)).FirstOrDefault(name => GetDescription(name) == description);
    }

    /// <summary>The keys pressed one after the other, as markers: [k(key)] each.</summary>
    public static string GetAsText(this IEnumerable<SpecialKey> keys)
    {
        return string.Concat(keys.Select(key => $"[k({(s_names.TryGetValue(key, out var name) ? name : key.ToString()).ToLowerInvariant()})]"));
    }

    private static bool TryParseKey(string name, out SpecialKey key)
    {
        key = default;
        return !string.IsNullOrWhiteSpace(name) && !name.All(char.IsDigit) && Enum.TryParse(name.Trim(), true, out key);
    }

    private static string GetDescription(string name)
    {
        return typeof(SpecialKey).GetField(name)?.GetCustomAttribute<DescriptionAttribute>()?.Description ?? name;
    }
}
