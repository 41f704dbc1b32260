using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using UiPath.DocumentUnderstanding.ML.DataModels;

namespace UiPath.DocumentUnderstanding.ML.Converters
{
    /// <summary>
    /// Builds an Item from one table row. Each property that maps to ItemData is keyed by its path.
    /// </summary>
    class ItemConverter : JsonConverter
    {
        public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer)
        {
            throw new System.NotImplementedException();
        }

        public override object ReadJson(JsonReader reader, System.Type objectType, object existingValue, JsonSerializer serializer)
        {
            var result = new Dictionary<string, ItemData>();

            var data = JObject.Load(reader);
            foreach (var child in data.Children().Children())
            {
                try
                {
                    // Each row property is read as an ItemData object.
                    var field = child.ToObject<ItemData>(serializer);
                    // use the path of the properties as the key so that we can take into account duplicated entries in the payload.
                    result.Add(child.Parent.Path, field);
                }
                catch (Exception)
                {
                } // skip items that don't map to the item model
            }

            // A row in which no property fits the model still produces an Item, with an empty
            // dictionary.
            return new Item(result);
        }

        public override bool CanConvert(System.Type objectType)
        {
            return objectType == typeof(Item);
        }
    }
}
