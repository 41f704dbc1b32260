using System.IO;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using UiPath.Semantic.Activities.Collection;
using UiPath.Semantic.Activities.Execution.Engine.Models;
using Xunit;

namespace AutomationActivities.Tests.Semantic
{
    public class TypedBagTests
    {
        [Fact]
        public void ABagIsWrittenToJsonWithTheValuesOfDecoratedTypesUnderTheirNamesOnly()
        {
            var bag = new TypedBagContainer();
            // Set returns the bag, so calls chain. Only the enum type that carries a name is
            // written, under that name. The int entry is left out of default serialization.
            bag.Set("element", FormElementType.Datepicker).Set("retries", 3);

            var entries = JArray.Parse(JsonConvert.SerializeObject(bag));

            var entry = Assert.Single(entries);
            Assert.Equal("element", (string)entry["Key"]);
            Assert.Equal("ElementType", (string)entry["Type"]);
            // The enum is written as its number.
            Assert.Equal((int)FormElementType.Datepicker, (int)entry["Value"]);
        }

        [Fact]
        public void ABagWrittenWithEveryTypeIsReadBackWithTheTypesOfItsValues()
        {
            var bag = new TypedBagContainer();
            bag.Set("retries", 3).Set("input", FormInputType.Autocomplete);
            // With All, every entry is written with its type, so the int and the enum come back as
            // their own types.
            var converter = new JsonTypedBagConverter(JsonTypedBagConverterTypeHandling.All);
            var serializer = new JsonSerializer();
            var json = new StringWriter();
            converter.WriteJson(new JsonTextWriter(json), bag, serializer);

            var reader = new JsonTextReader(new StringReader(json.ToString()));
            // ReadJson is handed a reader already on the array's start, as the serializer would
            // leave it.
            reader.Read();
            var read = converter.ReadJson(reader, typeof(TypedBagContainer), null, false, serializer);

            Assert.Equal(3, read.Get<int>("retries"));
            Assert.Equal(FormInputType.Autocomplete, read.Get<FormInputType>("input"));
        }

        [Fact]
        public void AnEntryOfAnUnknownTypeIsSkippedWholeAndTheEntriesAfterItAreRead()
        {
            // The unknown entry's value holds objects, one with a Key. The whole value must be
            // skipped, not read as entries.
            var json = @"[
              { ""Key"": ""removed"", ""Type"": ""NoSuchType"", ""Value"": [ { ""Key"": ""inner"" }, { ""Name"": ""x"" } ] },
              { ""Key"": ""retries"", ""Type"": ""System.Int32"", ""Value"": 3 }
            ]";
            var converter = new JsonTypedBagConverter(JsonTypedBagConverterTypeHandling.All);
            var reader = new JsonTextReader(new StringReader(json));
            reader.Read();

            var read = converter.ReadJson(reader, typeof(TypedBagContainer), null, false, new JsonSerializer());

            Assert.Equal(3, read.Get<int>("retries"));
        }

        [Fact]
        public void AValueAskedForAsAnotherTypeGivesTheDefaultAndRemovingDropsTheKey()
        {
            var bag = new TypedBagContainer();
            bag.Set("retries", 3);

            // Asking for another type gives the given default instead of throwing. Remove<string>
            // of an int gives null yet still drops the key.
            Assert.Equal("none", bag.Get("retries", "none"));
            Assert.Null(bag.Remove<string>("retries"));
            Assert.False(bag.Has("retries"));
        }
    }
}
