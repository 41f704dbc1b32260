using Newtonsoft.Json;

namespace UiPath.UIAutomationNext.Extensions
{
    internal static class JsonExtensions
    {
        /// <summary>
        /// The object as JSON; with the type names of its objects when asked, without its null values when asked.
        /// </summary>
        public static string ToJson(this object value, Formatting formatting = Formatting.None, bool canAddType = false, bool ignoreNullValues = false) =>
            JsonConvert.SerializeObject(value, formatting, new JsonSerializerSettings
            {
                TypeNameHandling = canAddType ? TypeNameHandling.Auto : TypeNameHandling.None,
                NullValueHandling = ignoreNullValues ? NullValueHandling.Ignore : NullValueHandling.Include,
            });

        public static string ToJson(this object value, Formatting formatting, JsonSerializerSettings settings) =>
            JsonConvert.SerializeObject(value, formatting, settings);

        public static string ToJson(this object value, JsonSerializerSettings settings) =>
            JsonConvert.SerializeObject(value, Formatting.None, settings);

        public static T ToObject<T>(this string json) => JsonConvert.DeserializeObject<T>(json);

        /// <summary>
        /// The object read from JSON; with the type names that the JSON carries when asked.
        /// </summary>
        public static T ToObject<T>(this string json, bool canAddType) =>
            JsonConvert.DeserializeObject<T>(json, new JsonSerializerSettings
            {
                TypeNameHandling = canAddType ? TypeNameHandling.Auto : TypeNameHandling.None,
            });

        /// <summary>
        /// A copy of the object, of its own type, that shares nothing with it; made through JSON.
        /// </summary>
        public static object DeepClone(this object value) =>
            value == null ? null : JsonConvert.DeserializeObject(JsonConvert.SerializeObject(value), value.GetType());

        public static T ToObject<T>(this string json, JsonSerializerSettings settings) => JsonConvert.DeserializeObject<T>(json, settings);
    }
}
