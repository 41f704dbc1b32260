using System;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using UiPath.Platform.ObjectLibrary;
using UiPath.Shared.ObjectLibrary;
using UiPath.Shared.ObjectLibrary.Attributes;
using UiPath.Shared.ObjectLibrary.Design;
using UiPath.Shared.ObjectLibrary.Repositories;
using UiPath.Shared.ObjectLibrary.Services;
using UiPath.Shared.ObjectLibrary.ViewModels.DragDrop;
using Xunit;

namespace AutomationActivities.Tests.ObjectLibrary
{
    /// <summary>
    /// The attribute ties SampleTarget to the metadata the library reads it by.
    /// </summary>
    [ObjectRepositoryMetadata(typeof(SampleTargetMetadata))]
    public class SampleTarget : IObjectReference
    {
        public string Reference { get; set; }

        public string ContentHash { get; set; }

        public string Selector { get; set; }

        public string Image { get; set; }

        /// <summary>
        /// MemberwiseClone copies the fields, so the copy shares the same strings.
        /// </summary>
        IObjectReference IObjectReference.ShallowCopy() => (IObjectReference)MemberwiseClone();
    }

    public class SampleTargetMetadata : IObjectRepositoryMetadataProvider
    {
        /// <summary>
        /// Selector is read from //Selector and is searchable, so a search compares the stored
        /// Selector attribute. //Image marks the content images extracts.
        /// </summary>
        SerializationInfo IObjectRepositoryMetadataProvider.SerializationInfo { get; } = new SerializationInfo("SampleTarget", "OldSampleTarget")
        {
            Attributes = new AttributeProcessing().Add("Selector", "//Selector", isSearchable: true),
            Images = new ImageProcessing().Add("//Image"),
        };
    }

    public class DesignLibraryTests
    {
        private static readonly CancellationToken None = CancellationToken.None;

        /// <summary>
        /// A new name per library keeps tests apart. Each library holds an app with one screen
        /// under it.
        /// </summary>
        private static async Task<(ObjectRepository Source, DesignLibraryService Library, LibraryObject Screen)> NewLibrary()
        {
            var source = new ObjectRepository(Guid.NewGuid().ToString());
            var app = await source.Add(new LibraryObject("App") { Name = "Notepad" }, None);
            var screen = await source.Add(new LibraryObject("Screen") { Name = "Main" }, None, app.Reference);
            return (source, new DesignLibraryService(new DesignRepository(source)), screen);
        }

        /// <summary>
        /// Stores the object's content as the library keeps it. Writing through the design library
        /// service also reads the object's workflow arguments, which need the workflow runtime.
        /// </summary>
        private static async Task Store(ObjectRepository source, LibraryObject obj, SampleTarget target)
        {
            // The hash is taken before serializing, so the stored content carries it. Reference
            // and ContentHash do not enter the hash, so their values here do not change it.
            target.ContentHash = await source.GenerateHash(target, None);
            await source.AddContent(obj.Reference, "SampleTarget", LibraryService.Serialize(target).ToString(), None);
            // The attribute name must match the searchable one in the metadata; the search looks
            // only at this attribute.
            await source.AddAttribute(obj.Reference, "SampleTarget", "Selector", target.Selector, None);
            await source.SetContentHash(obj.Reference, "SampleTarget", target.ContentHash, None);
        }

        [Fact]
        public async Task AnObjectReadsBackFromTheLibraryWithItsReferenceAndHash()
        {
            var (source, library, screen) = await NewLibrary();
            var element = await source.Add(new LibraryObject("Element") { Name = "Save" }, None, screen.Reference);
            var target = new SampleTarget { Selector = "<ctrl name='Save' />" };
            await Store(source, element, target);

            // Reference comes from the library object, not from the content, where it was null.
            var read = (SampleTarget)await library.FromLibraryObject(element, target.GetSerializationInfo(), None);

            Assert.Equal(target.Selector, read.Selector);
            Assert.Equal(element.Reference, read.Reference);
            Assert.Equal(target.ContentHash, read.ContentHash);
            // GetFirstParent walks up to the nearest ancestor of the given type.
            Assert.Equal(screen.Reference, (await library.GetFirstParent(element, "Screen", None)).Reference);
        }

        [Fact]
        public async Task TheImagesOfAnObjectAreTakenOutOfItsContent()
        {
            // The image is kept as base64 and comes back as raw bytes, here 1, 2, 3.
            var withImage = new SampleTarget { Selector = "<ctrl />", Image = Convert.ToBase64String(new byte[] { 1, 2, 3 }) };

            var images = (await DesignLibraryService.ExtractImages(withImage, None)).ToList();
            // Without an image the result is empty, not null.
            var none = await DesignLibraryService.ExtractImages(new SampleTarget { Selector = "<ctrl />" }, None);

            Assert.Equal(new byte[] { 1, 2, 3 }, Assert.Single(images));
            Assert.Empty(none);
        }

        [Fact]
        public async Task TheSameContentGivesTheSameHash()
        {
            var source = new ObjectRepository("hashes");
            var a = new SampleTarget { Selector = "<ctrl name='A' />" };
            // The same selector with a different Reference and ContentHash still gives the same
            // hash.
            var b = new SampleTarget { Selector = "<ctrl name='A' />", Reference = "elsewhere", ContentHash = "old" };
            var c = new SampleTarget { Selector = "<ctrl name='C' />" };

            Assert.Equal(await source.GenerateHash(a, None), await source.GenerateHash(b, None));
            Assert.NotEqual(await source.GenerateHash(a, None), await source.GenerateHash(c, None));
        }

        [Fact]
        public async Task SearchFindsTheObjectWithTheSameSelectorAndSkipsOneOfAnotherType()
        {
            var (source, library, screen) = await NewLibrary();
            // This object shares the selector but is a top-level Screen, so a search for "Element"
            // must skip it.
            var other = await source.Add(new LibraryObject("Screen") { Name = "Same selector, other type" }, None);
            var element = await source.Add(new LibraryObject("Element") { Name = "Save" }, None, screen.Reference);
            await Store(source, other, new SampleTarget { Selector = "<ctrl name='Save' />" });
            await Store(source, element, new SampleTarget { Selector = "<ctrl name='Save' />" });

            var found = await library.Search(null, new SampleTarget { Selector = "<ctrl name='Save' />" }, null, "Element", None);
            var missing = await library.Search(null, new SampleTarget { Selector = "<ctrl name='Open' />" }, null, "Element", None);

            Assert.Equal(element.Reference, found);
            // A selector stored nowhere gives null.
            Assert.Null(missing);
        }

        [Fact]
        public async Task TheSearchServiceMatchesTheIndicatedNodeUnderTheSelectorsThatFindIt()
        {
            var (source, library, screen) = await NewLibrary();
            var window = await source.Add(new LibraryObject("Element") { Name = "Window" }, None, screen.Reference);
            var button = await source.Add(new LibraryObject("Element") { Name = "Button" }, None, screen.Reference);
            var otherWindow = await source.Add(new LibraryObject("Element") { Name = "Other window" }, None, screen.Reference);
            var stray = await source.Add(new LibraryObject("Element") { Name = "Elsewhere" }, None, screen.Reference);
            await Store(source, window, new SampleTarget { Selector = "<wnd app='a' />" });
            await Store(source, button, new SampleTarget { Selector = "<wnd app='a' /><ctrl name='OK' />" });
            await Store(source, otherWindow, new SampleTarget { Selector = "<wnd app='b' />" });
            await Store(source, stray, new SampleTarget { Selector = "<wnd app='b' /><ctrl name='OK' />" });
            // Only the two selectors of app 'a' find a node.
            var nodes = new Nodes("<wnd app='a' />", "<wnd app='a' /><ctrl name='OK' />");
            var search = new LibrarySearchService(nodes) { Repository = library.DesignRepo };

            // Each stored window selector is tried first. When it finds nothing, the elements
            // under it are not asked for, so the stray's full selector is never tried.
            var found = await search.Search("<wnd app='a' /><ctrl name='OK' />", "Element", new SampleTarget().GetSerializationInfo(), None);

            Assert.Equal(button.Reference, found);
            Assert.Contains("<wnd app='b' />", nodes.Asked);
            Assert.DoesNotContain("<wnd app='b' /><ctrl name='OK' />", nodes.Asked);
        }

        [Fact]
        public void ADragIsCompatibleOnlyWithTheTypeAndContentsTheDropAreaTakes()
        {
            // A drop area takes Element objects carrying Target or PartialTarget, and no Image
            // content.
            var data = new SupportedObjectData { SupportedObjectType = "Element", SupportedObjectTargets = new[] { "Target", "PartialTarget" }, NotAllowedObjectContent = "Image" };

            Assert.True(data.IsObjectCompatible("Element", new[] { "PartialTarget" }));
            Assert.False(data.IsObjectCompatible("Screen", new[] { "PartialTarget" }));
            // At least one of the carried contents must be a supported target.
            Assert.False(data.IsObjectCompatible("Element", new[] { "Other" }));
            // A drag carrying the disallowed Image content is refused even with an accepted
            // target.
            Assert.False(data.IsObjectCompatible("Element", new[] { "Target", "Image" }));
        }

        /// <summary>UI nodes that only the given selectors find; each node is its selector.</summary>
        private sealed class Nodes : IUiNodeProvider
        {
            private readonly string[] _found;

            public Nodes(params string[] found)
            {
                _found = found;
            }

            public System.Collections.Generic.List<string> Asked { get; } = new System.Collections.Generic.List<string>();

            /// <summary>
            /// Every selector asked is recorded in order. A found node is its own selector; any
            /// other selector gives null.
            /// </summary>
            public object GetNode(string selector)
            {
                Asked.Add(selector);
                return _found.Contains(selector) ? selector : null;
            }

            /// <summary>
            /// Nodes are strings, so they are compared by value.
            /// </summary>
            public bool AreSame(object node, object other) => Equals(node, other);
        }
    }
}
