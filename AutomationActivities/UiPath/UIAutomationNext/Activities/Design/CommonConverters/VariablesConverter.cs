/*
 * Converts variable descriptions between VariableInfo and VariableDto, either one at a time or as
 * sequences.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UiPath.UIAutomationNext.API.Models;
using UiPath.UIAutomationNext.Models;

namespace UiPath.UIAutomationNext.Activities.Design.CommonConverters
{
    internal static class VariablesConverter
    {
        public static VariableDto ToDto (this VariableInfo variableInfo)
        {
            return new VariableDto {
                Name = variableInfo.Name,
                Type = variableInfo.Type?.Name.ToLower (),
                Value = variableInfo.DefaultValue?.ToString (),
                VariableType = variableInfo.VariableType,
            };
        }

        public static IEnumerable<VariableDto> ToDto (this IEnumerable<VariableInfo> listVariableInfos)
        {
            // A null list returns null; Select is deferred, so items convert only when enumerated.
            return listVariableInfos?.Select (v => v.ToDto ());
        }

        public static VariableInfo FromDto (this VariableDto variableDto)
        {
            return new VariableInfo (variableDto.Name, GetVariableDefaultValue (variableDto), variableDto.Type, variableDto.VariableType);
        }

        public static IEnumerable<VariableInfo> FromDto (this IEnumerable<VariableDto> listDtos)
        {
            return listDtos?.Select (d => d.FromDto ());
        }

        static object GetVariableDefaultValue (VariableDto variable)
        {
            // Only "int32" is parsed back to a number, matching the name ToDto writes; a null
            // Value gives 0 and non-numeric text throws. Other types keep the raw value.
            if (variable.Type == nameof (Int32).ToLower ()) {
                return Convert.ToInt32 (variable.Value);
            }
            return variable.Value;
        }
    }
}
