/*
 * Named variable with a string value and type text, plus an enum kind that JSON carries as its
 * member name.
 */
using System;
using UiPath.UIAutomationNext.Enums;
using Newtonsoft.Json.Converters;
using Newtonsoft.Json;

namespace UiPath.UIAutomationNext.API.Models;

public class VariableDto
{

    public string Name { get; set; }
    public string Value { get; set; }
    public string Type { get; set; }
    [JsonConverter(typeof(StringEnumConverter))]
    public VariableType VariableType { get; set; }
}
