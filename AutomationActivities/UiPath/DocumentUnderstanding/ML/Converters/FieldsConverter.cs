using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.Linq;
using UiPath.DocumentUnderstanding.ML.DataModels;
using FieldType = UiPath.DocumentProcessing.Contracts.Taxonomy.FieldType;
using TaxonomyField = UiPath.DocumentProcessing.Contracts.Taxonomy.Field;

namespace UiPath.DocumentUnderstanding.ML.Converters
{
    /// <summary>
    /// Turns the "fields" object of a response into simple fields and table rows, and accepts both
    /// response layouts shown below.
    /// </summary>
    internal class FieldsConverter : JsonConverter
    {
        private readonly TaxonomyField[] _taxonomyFields;
        private readonly TaxonomyField[] _ignoredFields;

        /// <summary>
        /// The known table field and the ignored field are matched by id against each property
        /// path.
        /// </summary>
        public FieldsConverter()
        {
            //workaround for simple fields that have the same id as a nested table fields group (item.* cases)
            // in this case the api has a 2nd version for the output
            _taxonomyFields = new TaxonomyField[]
            {
                new TaxonomyField
                {
                    FieldId = "items",
                    FieldName = "items",
                    Type = FieldType.Table
                }
            };

            _ignoredFields = new TaxonomyField[]
            {
                new TaxonomyField
                {
                    // This property is always skipped and never appears in either output
                    // dictionary.
                    FieldId = "page_size",
                    FieldName = "page_size"
                }
            };
        }

        public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer)
        {
            throw new System.NotImplementedException();
        }

        public override object ReadJson(JsonReader reader, System.Type objectType, object existingValue, JsonSerializer serializer)
        {
            // Simple fields are keyed by property path; a single object is stored as a one-element
            // array so callers always get an array.
            var result = new Dictionary<string, Field[]>();
            var tableFields = new Dictionary<string,IEnumerable<Item>>();


            var data = JObject.Load(reader);

            // extraction result format can vary depending on the fields. If one of the fields is of type Table the service will
            // default to the 2nd version ("extraction_result_format"= "v2-list")
            // therefore we need to handle both cases semi-agnostic to the schema

            //  V2 response
            // {
            //   "items": [
            //     {
            //       "item_description": "Lorem Ipsum XXXX",
            //       "item_total": "120.0 USD"
            //     },
            //     {
            //       "item_description": "dolor sit amet, consetetur sadipscing",
            //       "item_total": "48.0 USD"
            //     }
            //    ]
            // }

            // V1 response
            // {
            //    "items": {
            //        "item_description": [
            //            {
            //                "value": "Lorem Ipsum XXXX",
            //                "value_raw": "Lorem Ipsum XXXX",
            //                "confidence": "1.0",
            //                "page": 1
            //            },
            //            {
            //                "value": "dolor sit amet, consetetur sadipscing",
            //                "value_raw": "dolor sit amet, consetetur sadipscing",
            //                "confidence": "1.0",
            //                "page": 1
            //            }
            //        ],
            //        "item_total": [
            //            {
            //                "value": "120.0 USD",
            //                "value_raw": "120.0 USD",
            //                "confidence": "0.85",
            //                "page": 1
            //           },
            //           {
            //                "value": "48.0 USD",
            //                "value_raw": "48.0 USD",
            //                "confidence": "1.0",
            //                "page": 1
            //           }
            //        ]
            //    }
            // }


            // for V1 response we have to map each <field,list<value>> to an object <field,value> ==> Item
            // therefore we need to handle each response type differently


            foreach (var child in data.Children().Children())
            {
                var listItem = child;

                // The ignored-field match is case-sensitive, while the table match below ignores
                // case.
                if (_ignoredFields.Any(f => f.FieldId == listItem.Path))
                    continue;

                // Any id not in the taxonomy is treated as text and goes through the simple-field
                // path.
                var taxonomyField = _taxonomyFields.FirstOrDefault(tf => tf.FieldId.Equals(listItem.Path, StringComparison.OrdinalIgnoreCase))
                    ?? new TaxonomyField { Type = FieldType.Text }; // fallback to string type if not found

                if (taxonomyField.Type == FieldType.Table)
                {
                    // A table value that fails to deserialize as a list of items is dropped
                    // without an error, so the key is missing from the output rather than empty.
                    var tableToken = listItem is JObject columns ? ToRows(columns) : listItem;
                    if (TryDeserialize(tableToken, serializer, out List<Item> items))
                        tableFields.Add(listItem.Parent.Path, items);
                    continue;
                }


                // An array is tried first and a single object second; a value that is neither is
                // silently left out.
                if (TryDeserialize(listItem, serializer, out Field[] fields))
                {
                    // Dictionary.Add throws if the same path is seen twice.
                    result.Add(listItem.Parent.Path, fields);
                }
                else if (TryDeserialize(listItem, serializer, out Field field))
                {
                    result.Add(listItem.Parent.Path, new[] { field });
                }
            }

            return new Fields(result, tableFields);
        }

        private static JArray ToRows(JObject columns)
        {
            var rows = new JArray();
            foreach (var column in columns.Properties())
            {
                var values = column.Value as JArray ?? new JArray(column.Value);
                for (var i = 0; i < values.Count; i++)
                {
                    while (rows.Count <= i)
                        rows.Add(new JObject());
                    ((JObject)rows[i])[column.Name] = values[i];
                }
            }
            return rows;
        }

        public override bool CanConvert(System.Type objectType)
        {
            return objectType == typeof(Fields);
        }

        /// <summary>
        /// Turns any deserialization exception into a false result with a default value, so callers
        /// never see why a shape was rejected.
        /// </summary>
        private bool TryDeserialize<T>(JToken token, JsonSerializer serializer, out T value)
        {
            try
            {
                value = token.ToObject<T>(serializer);
                return true;
            }
            catch (Exception)
            {
                value = default;
                return false;
            }
        }
    }
}
