/*
 * Text helpers for the designer. They turn free text into valid identifiers and property names
 * with the CodeDOM provider, clamp text and clean up whitespace and tags, strip localized
 * application card prefixes, and wrap text as special keys or literal in arguments. All identifier
 * checks go through one provider, created once for the class.
 */
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using System.Text;
using System;
using CodeDomProvider = System.CodeDom.Compiler.CodeDomProvider;
using UiPath.UIAutomationNext.Activities.Design.Helpers;
using UiPath.UIAutomationNext.Utils;

namespace UiPath.UIAutomationNext.Activities.Design.Extensions
{
	internal static class StringExtensions
	{
		private const int MaxPropertyNameLength = 50;

		/// <summary>
		/// Localized labels, tried in this order; the first one that the name starts with is the
		/// one removed.
		/// </summary>
		private static readonly IReadOnlyCollection<string> s_possiblePrefixes = new List<string>
		{
			Properties.UiPath_UIAutomationNext.UseApplication,
			Properties.UiPath_UIAutomationNext.UseBrowser,
			Properties.UiPath_UIAutomationNext.UseRemote
		};

		private static readonly CodeDomProvider s_codeDomProvider = CodeDomProviderFactory.GetCodeDomProvider();

		/// <summary>
		/// Prepends underscores until the CodeDOM provider accepts the name, e.g. "1st" becomes
		/// "_1st"; a character not allowed in a name becomes an underscore too, e.g. "user name"
		/// becomes "_user_name". Names that are already valid come back unchanged.
		/// </summary>
		public static string ToSafeVariableName(this string value)
		{
			if (!s_codeDomProvider.IsValidIdentifier(value))
			{
				return ToSafeVariableName("_" + Regex.Replace(value, @"\W", "_"));
			}

			return value;
		}

		public static string Clamp(this string target, uint length, string ellipsis = "...")
		{
			if (string.IsNullOrEmpty(target))
			{
				return target;
			}

			if (target.Length > length)
			{
				// With length 5 and the default ellipsis, "abcdefg" (7 < 8) is cut to "abcde" with
				// no ellipsis, while "abcdefghij" becomes "ab" plus "..."; text no longer than
				// length comes back as is.
				if (target.Length < (length + ellipsis.Length))
				{
					return target.Substring(0, (int)length);
				}
				else
				{
					return target.Substring(0, (int)(length - ellipsis.Length)) + ellipsis;
				}
			}

			return target;
		}

		public static bool IsSameVariable(this string a, string b)
		{
			// Equality follows the shared variable name comparer, not plain string equality.
			return VariableHelper.GetVariableNameComparer().Compare(a, b) == 0;
		}

		public static string ToSpecialKey(this string key)
		{
			// For example, "enter" becomes "[k(enter)]".
			return $"[k({key})]";
		}

		/// <summary>The text as the literal of an in argument; null stays null.</summary>
		public static System.Activities.InArgument<string> ToInArgument(this string value)
		{
			return value == null ? null : global::UiPath.Shared.Activities.Services.ArgumentFactoryHelper.CreateLiteralArgument(value);
		}
		
	    public static string SingleSpacing(this string text)
	    {
	        if (string.IsNullOrEmpty(text))
	        {
	            return text;
	        }
	        // Runs of spaces, tabs or line breaks collapse to one space; leading and trailing
	        // whitespace becomes one space and is not trimmed.
	        return Regex.Replace(text, @"\s+", " ");
	    }

		public static string RemoveFormattingTags(this string input)
		{
			return
				new StringBuilder(input)
				.Replace("<b>", "").Replace("</b>", "")
				.Replace("<i>", "").Replace("</i>", "")
				.Replace("<url>", "").Replace("</url>", "")
				.ToString();
		}

		/// <summary>
		/// Each Application card has the UI element id prefixed with the type (Use Application, Use Browser, Use Remote)
		/// We want to remove that
		/// </summary>
		public static string RemoveApplicationCardPrefix(this string baseName)
		{
			if (string.IsNullOrWhiteSpace(baseName))
			{
				return baseName;
			}
			// MUST USE LOCALIZED LABELS
			var usedPrefix = s_possiblePrefixes.FirstOrDefault(p => baseName.StartsWith(p));
			if (!string.IsNullOrWhiteSpace(usedPrefix))
			{
				baseName = baseName.Substring(usedPrefix.Length);
				// Drops spaces and every leading colon after the prefix, so for a matched prefix
				// P, "P : Name" gives "Name".
				baseName = baseName.TrimStart().TrimStart(':').TrimStart();
			}
			return baseName;
		}

		public static string ToPropertyName(this string name, int maxLength = MaxPropertyNameLength)
		{
			if (string.IsNullOrWhiteSpace(name))
				return null;

			// Splits on anything but ASCII letters and digits; "user name-2" gives "User", "Name"
			// and "2", and so "UserName2".
			var parts = Regex.Split(name, @"[^A-Za-z0-9]+");
			var result = new StringBuilder();
			foreach (var part in parts)
			{
				if (string.IsNullOrWhiteSpace(part))
					continue;

				var capitalized = part.Substring(0, 1).ToUpper() + part.Substring(1).ToLower();
				var newLength = result.Length + capitalized.Length;
				// The first part is always taken, even when it is longer than maxLength; later
				// parts stop at the first one that would overflow. A maxLength of 0 or less keeps
				// only the first part, with no cut.
				if (result.Length > 0 && newLength > maxLength)
				{
					break;
				}

				result.Append(capitalized);
			}

			var propertyName = result.ToString();
			if (string.IsNullOrWhiteSpace(propertyName))
			{
				return null;
			}

			if (!s_codeDomProvider.IsValidIdentifier(propertyName))
			{
				// "1st item" builds "1stItem", which is not an identifier, so it becomes
				// "_1stItem"; the cut below can then drop its last character.
				propertyName = "_" + propertyName;
			}

			if (maxLength > 0)
			{
				propertyName = propertyName.Substring(0, Math.Min(propertyName.Length, maxLength));
			}

			return propertyName;
		}

		public static string TryGetTargetDisplayName(this string displayName, string activityName)
		{
			if (displayName.IsNullOrEmpty()) return null;
			if (activityName.IsNullOrEmpty()) return null;

			// Returns the text inside quotes after the activity name, e.g. the name followed by
			// 'Submit' gives Submit; .* is greedy, so the capture runs to the last quote.
			var match = Regex.Match(displayName, activityName + @" '(.*)'");
			return match.Success ? match.Groups[1].Value : null;
		}
	}
}
