using Newtonsoft.Json;
using UiPath.Semantic.Activities.Collection;
using UiPath.Semantic.Activities.Execution.Engine.Models;
using Xunit;

namespace AutomationActivities.Tests.Semantic
{
    public class TypedBagTests
    {
        [Fact]
        public void ABagKeepsInJsonTheValuesOfDecoratedTypesWithTheirTypesAndDropsTheOthers()
        {
            var bag = new TypedBagContainer();
            bag.Set("element", FormElementType.Datepicker).Set("input", FormInputType.Autocomplete).Set("retries", 3);

            var read = JsonConvert.DeserializeObject<TypedBagContainer>(JsonConvert.SerializeObject(bag));

            Assert.Equal(FormElementType.Datepicker, read.Get<FormElementType>("element"));
            Assert.Equal(FormInputType.Autocomplete, read.Get<FormInputType>("input"));
            Assert.False(read.Has("retries"));
        }

        [Fact]
        public void AValueAskedForAsAnotherTypeGivesTheDefaultAndRemovingDropsTheKey()
        {
            var bag = new TypedBagContainer();
            bag.Set("retries", 3);

            Assert.Equal("none", bag.Get("retries", "none"));
            Assert.Null(bag.Remove<string>("retries"));
            Assert.False(bag.Has("retries"));
        }
    }
}
