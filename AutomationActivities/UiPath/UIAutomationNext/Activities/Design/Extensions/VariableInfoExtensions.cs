/*
 * Turns a VariableInfo into a workflow Variable or a DynamicActivityProperty in argument, converts
 * entered text to its type, and tells whether a default value may be set. Only String and Int32
 * types are handled; other types give null or false.
 */
using System;
using System.Activities;
using System.Activities.Presentation.Model;
using UiPath.UIAutomationNext.Enums;
using UiPath.UIAutomationNext.Models;

namespace UiPath.UIAutomationNext.Activities.Design.Extensions
{
	internal static class VariableInfoExtensions
	{
		public static Variable ToVariable(this VariableInfo variableInfo)
		{
			if (variableInfo.Type == typeof(String))
			{
				if (variableInfo.DefaultValue is null)
				{
					return new Variable<String>(variableInfo.Name);
				}
				else
				{
					// A default that is not a string becomes null through the as cast.
					return new Variable<String>(variableInfo.Name, variableInfo.DefaultValue as String);
				}
			}
			else if (variableInfo.Type == typeof(Int32))
			{
				if (variableInfo.DefaultValue is null)
				{
					return new Variable<Int32>(variableInfo.Name);
				}
				else
				{
					// The default must be a boxed Int32; any other boxed type, such as a long,
					// makes the cast throw InvalidCastException.
					return new Variable<Int32>(variableInfo.Name, (Int32)variableInfo.DefaultValue);
				}
			}

			return null;
		}

		public static DynamicActivityProperty ToArgument(this VariableInfo argument)
		{
			if (argument.Type == typeof(String))
			{
				InArgument<String> defaultValue = null;
				if (argument.DefaultValue is not null)
				{
					defaultValue = new InArgument<String>(argument.DefaultValue as String);
				}
				return new DynamicActivityProperty
				{
					Name = argument.Name,
					Type = typeof(InArgument<String>),
					Value = defaultValue
				};
			}
			else if (argument.Type == typeof(Int32))
			{
				InArgument<Int32> defaultValue = null;
				if (argument.DefaultValue is not null)
				{
					defaultValue = new InArgument<Int32>((Int32)argument.DefaultValue);
				}
				return new DynamicActivityProperty
				{
					Name = argument.Name,
					Type = typeof(InArgument<Int32>),
					Value = defaultValue
				};
			}

			return null;
		}

		public static bool TryConvertToVariableType(this VariableInfo variable, string value, out object result)
		{
			result = null;

			try
			{
				// Empty or null text counts as success, with a null result.
				if (string.IsNullOrEmpty(value))
				{
					return true;
				}

				if (variable.Type == typeof(string))
				{
					result = value;
					return true;
				}

				if (variable.Type == typeof(int))
				{
					// Convert.ToInt32 uses the current culture; "abc" or a value past the Int32
					// range throws, and the catch returns false.
					result = Convert.ToInt32(value);
					return true;
				}

				return false;
			}
			catch
			{
				return false;
			}
		}

		public static bool IsDefaultValueSupported(this VariableInfo info)
		{
			if (info == null)
			{
				return false;
			}

			// variables are always allowing default values
			if (info.VariableType == VariableType.Variable)
			{
				return true;
			}

			// For an argument backed by a ModelItem that holds a DynamicActivityProperty, only the
			// string and int OutArgument types are refused; anything else is allowed.
			if (info.Reference is ModelItem modelItem &&
				modelItem?.GetCurrentValue() is DynamicActivityProperty arg)
			{
				// OutArgument are not supporting default values, so we should disable this for them.
				return arg.Type != typeof(OutArgument<string>) && arg.Type != typeof(OutArgument<int>);
			}

			return true;
		}
	}
}
