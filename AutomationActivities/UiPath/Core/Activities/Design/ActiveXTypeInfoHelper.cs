using System;
using System.Activities;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace UiPath.Core.Activities.Design
{
    /// <summary>
    /// Reads the type information that the driver gives for an ActiveX control, as JSON:
    /// {"Methods":[{"Name","InvokeType":"Method|PropertyGet|PropertyPut","ReturnType",
    /// "Parameters":[{"Name","Type","Direction":"In|Out|InOut"}]}],"CustomTypes":[...]}, where the
    /// types are .NET type names. A method is addressed by its index in Methods.
    /// </summary>
    internal static class ActiveXTypeInfoHelper
    {
        /// <summary>The methods as "ReturnType Name(Type name, ...)", in order.</summary>
        public static List<string> GetActiveXMethods(string typeInfo)
        {
            return GetMethods(typeInfo).Select(m =>
                $"{(string)m["ReturnType"]} {(string)m["Name"]}({string.Join(", ", GetParameters(m).Select(p => $"{(string)p["Type"]} {(string)p["Name"]}"))})")
                .ToList();
        }

        public static string GetMethodName(int index, string typeInfo) => (string)GetMethods(typeInfo)[index]["Name"];

        public static InvokeType GetMethodInvokeType(int index, string typeInfo)
        {
            var invokeType = (string)GetMethods(typeInfo)[index]["InvokeType"];
            return invokeType == null ? InvokeType.Method : (InvokeType)Enum.Parse(typeof(InvokeType), invokeType, true);
        }

        /// <summary>
        /// One argument for each parameter of the method, of its type (object when the type is not
        /// known here) and direction.
        /// </summary>
        public static Dictionary<string, Argument> GetDefaultMethodArguments(int index, string typeInfo)
        {
            var arguments = new Dictionary<string, Argument>();
            foreach (var p in GetParameters(GetMethods(typeInfo)[index]))
            {
                arguments[(string)p["Name"]] = Argument.Create(Type.GetType((string)p["Type"] ?? string.Empty) ?? typeof(object),
                    (ArgumentDirection)Enum.Parse(typeof(ArgumentDirection), (string)p["Direction"] ?? nameof(ArgumentDirection.In), true));
            }

            return arguments;
        }

        /// <summary>The control's own types, as indented JSON to be shown.</summary>
        public static string GetCustomTypes(string typeInfo)
        {
            return (JObject.Parse(typeInfo)["CustomTypes"] ?? new JArray()).ToString(Formatting.Indented);
        }

        private static List<JToken> GetMethods(string typeInfo)
        {
            return (JObject.Parse(typeInfo)["Methods"] as JArray)?.ToList() ?? new List<JToken>();
        }

        private static IEnumerable<JToken> GetParameters(JToken method)
        {
            return method["Parameters"] as JArray ?? Enumerable.Empty<JToken>();
        }
    }
}
