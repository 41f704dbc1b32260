/*
 * Json.NET contract resolver for data collection output. It leaves out every member marked with
 * DataCollectionJsonIgnoreAttribute.
 */
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;
using UiPath.UIAutomationNext.Attributes;

namespace UiPath.UIAutomationNext.Activities.Services
{
    internal class RuntimeDataCollectionJsonContractResolver : DefaultContractResolver
    {
        protected override List<System.Reflection.MemberInfo> GetSerializableMembers(System.Type objectType)
        {
            return base.GetSerializableMembers(objectType)
                .Where(m => m.GetCustomAttribute<DataCollectionJsonIgnoreAttribute>() == null)
                .ToList();
        }

        protected override JsonProperty CreateProperty(System.Reflection.MemberInfo member, MemberSerialization memberSerialization)
        {
            JsonProperty property = base.CreateProperty(member, memberSerialization);

            // Enum properties are written even when they hold their default value, overriding any
            // serializer-wide setting that would omit defaults.
            if (property.PropertyType?.IsEnum == true)
            {
                property.DefaultValueHandling = DefaultValueHandling.Include;
            }
            return property;
        }
    }
}
