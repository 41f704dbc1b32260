/*
 * Checks how the JSON of an extraction response is read into a Response, for a field set given as
 * row objects and for one given as value lists by column. Each test deserializes a literal string
 * and asserts on Fields.SimpleFields, Fields.TableFields and SavedPayloadId. The first two tests
 * pass a FieldsConverter, as the extractors do. The third passes none and expects the same shape,
 * so the reading must not rely on the caller supplying the converter.
 */
using System.Linq;
using Newtonsoft.Json;
using UiPath.DocumentUnderstanding.ML.Converters;
using UiPath.DocumentUnderstanding.ML.DataModels;
using Xunit;

namespace AutomationActivities.Tests.DocumentUnderstanding
{
    public class ResponseReadingTests
    {
        [Fact]
        public void AnExtractionResponseIsReadIntoSimpleFieldsAndTableRows()
        {
            // The confidences come in three forms on purpose: a number held in a string ("0.9"), a
            // plain number (1.0), and a string that is not a number.
            var json = @"{
              ""fields"": {
                ""total"": { ""value"": ""168.0"", ""value_raw"": ""168.0 USD"", ""confidence"": ""0.9"", ""page"": 1 },
                ""dates"": [ { ""value"": ""2024-01-02"" }, { ""value"": ""2024-02-03"" } ],
                ""page_size"": { ""value"": ""A4"" },
                ""items"": [
                  { ""item_description"": { ""value"": ""Lorem"", ""confidence"": 1.0, ""page"": 1 },
                    ""item_total"": { ""value"": ""120.0 USD"", ""confidence"": ""not a number"" } }
                ]
              },
              ""saved_payload_id"": ""p1""
            }";

            // As the document understanding extractors read it: with the fields converter.
            var response = JsonConvert.DeserializeObject<Response>(json, new FieldsConverter());

            var simple = response.Fields.SimpleFields;
            // Keys are compared as an ordered sequence, so only total and dates may appear, in
            // that order; page_size, although it is shaped like total, is expected to be left out.
            Assert.Equal(new[] { "total", "dates" }, simple.Keys);
            // The single entry for total takes value_raw ("168.0 USD") as its UnformattedValue,
            // apart from its value "168.0".
            Assert.Equal("168.0 USD", Assert.Single(simple["total"]).UnformattedValue);
            // Each object in the dates array becomes its own entry, so two objects give a Length
            // of 2.
            Assert.Equal(2, simple["dates"].Length);

            // One table row; the cell whose confidence is not a number is left out of it.
            var row = Assert.Single(response.Fields.TableFields["items"]);
            Assert.Equal("Lorem", Assert.Single(row.Fields).Value.Value);
            Assert.Equal("p1", response.SavedPayloadId);
        }

        [Fact]
        public void ATableGivenAsListsOfValuesByColumnIsReadIntoRows()
        {
            // Here items is one object that maps each column to an array, instead of an array of
            // row objects.
            var json = @"{
              ""fields"": {
                ""items"": {
                  ""item_description"": [ { ""value"": ""Lorem"", ""confidence"": 1.0, ""page"": 1 }, { ""value"": ""dolor"", ""confidence"": 1.0, ""page"": 1 } ],
                  ""item_total"": [ { ""value"": ""120.0 USD"", ""confidence"": 0.85, ""page"": 1 }, { ""value"": ""48.0 USD"", ""confidence"": 1.0, ""page"": 1 } ]
                }
              }
            }";

            var response = JsonConvert.DeserializeObject<Response>(json, new FieldsConverter());

            var rows = response.Fields.TableFields["items"].ToArray();
            Assert.Equal(2, rows.Length);
            // Row i takes element i of every column: row 0 pairs "Lorem" with "120.0 USD", and row
            // 1 pairs "dolor" with "48.0 USD".
            Assert.Equal(("Lorem", "120.0 USD"), (rows[0].Fields["item_description"].Value, rows[0].Fields["item_total"].Value));
            Assert.Equal(("dolor", "48.0 USD"), (rows[1].Fields["item_description"].Value, rows[1].Fields["item_total"].Value));
        }

        [Fact]
        public void TheFieldsAreReadWithoutTheConverterBeingHandedIn()
        {
            var json = @"{ ""fields"": { ""total"": { ""value"": ""168.0"" }, ""items"": [ { ""item_total"": { ""value"": ""120.0 USD"" } } ] } }";

            // No converter is handed in, yet the nested fields must still be split into simple and
            // table fields.
            var response = JsonConvert.DeserializeObject<Response>(json);

            Assert.Equal("168.0", Assert.Single(response.Fields.SimpleFields["total"]).Value);
            Assert.Single(response.Fields.TableFields["items"]);
        }
    }
}
