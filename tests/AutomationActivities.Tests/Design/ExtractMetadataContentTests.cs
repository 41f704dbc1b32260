using System;
using System.Threading;
using System.Threading.Tasks;
using UiPath.Platform.ObjectLibrary;
using UiPath.Shared.ObjectLibrary;
using UiPath.Shared.ObjectLibrary.Repositories;
using UiPath.Shared.ObjectLibrary.Services;
using UiPath.UIAutomationNext;
using Xunit;

namespace AutomationActivities.Tests.Design
{
    public class ExtractMetadataContentTests
    {
        [Fact]
        public async Task TheExtractionMetadataOfAnElementIsReadFromItsOwnContent()
        {
            // A repository under a fresh GUID keeps tests from sharing content.
            var source = new ObjectRepository(Guid.NewGuid().ToString());
            var element = await source.Add(new LibraryObject("Element") { Name = "Prices" }, CancellationToken.None);
            var stored = new ExtractMetadataObjectReference { Value = "<extract><column name='Price' /></extract>" };
            // The content is stored under the type's name, which is the key FromLibraryObject
            // reads it back by.
            await source.AddContent(element.Reference, nameof(ExtractMetadataObjectReference), LibraryService.Serialize(stored).ToString(), CancellationToken.None);
            var library = new DesignLibraryService(new DesignRepository(source));

            var read = await library.FromLibraryObject(element, new ExtractMetadataObjectReference(), CancellationToken.None) as ExtractMetadataObjectReference;

            Assert.Equal(stored.Value, read.Value);
            // The read object also carries the reference of the element it came from.
            Assert.Equal(element.Reference, read.Reference);
        }
    }
}
