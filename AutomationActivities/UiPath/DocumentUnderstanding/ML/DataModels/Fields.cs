using UiPath.DocumentUnderstanding.ML.Converters;
using Newtonsoft.Json;
using System.Collections.Generic;

namespace UiPath.DocumentUnderstanding.ML.DataModels
{
    [JsonConverter(typeof(FieldsConverter))]
    internal class Fields
    {
        /// <summary>
        /// Both dictionaries are stored as given, with no copy and no null check.
        /// </summary>
        public Fields(IDictionary<string, Field[]> simpleFields, IDictionary<string, IEnumerable<Item>> tableFields)
        {
            SimpleFields = simpleFields;
            TableFields = tableFields;
        }


        public IDictionary<string, Field[]> SimpleFields { get; }
        /// <summary>
        /// Holds the table rows keyed by table path, for example "items".
        /// </summary>
        public IDictionary<string, IEnumerable<Item>> TableFields { get; }
    }
}
