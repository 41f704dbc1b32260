using System;
using System.IO;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using UiPath.Api.Attributes;
using UiPath.Platform.ObjectLibrary;
using UiPath.Shared.Contracts;
using UiPath.Shared.ObjectLibrary.Services;
using UiPath.Studio.Activities.Api.ObjectLibrary;

namespace UiPath.Shared.ObjectLibrary.ViewModels
{
    /// <summary>
    /// A kind of content of the design host's object library that the package edits: it names and
    /// describes the content, and edits an object of it by reading the object and its parent from
    /// the library, showing the editor and writing the new content back.
    /// </summary>
    internal abstract class LibraryObjectEditor
    {
        protected readonly IDesignLibraryService _libraryService;

        protected LibraryObjectEditor(IDesignLibraryService library)
        {
            _libraryService = library;
        }

        public abstract string ContentName { get; }

        public abstract string ContentDisplayName { get; }

        public abstract string Description { get; }

        public virtual string ContentDisplayColor => null;

        protected abstract string ContentIconPackage { get; }

        protected abstract string ContentIconAssemblyComponentUri { get; }

        protected CancellationToken Cancellation => CancellationToken.None;

        protected abstract Task<EditResult> ShowEditor(IObjectReference targetRef, IObjectReference parentRef);

        protected abstract SerializationInfo GetSerializationInfo(string type);

        /// <summary>
        /// The object whose content an edit of the given object starts from: its parent.
        /// </summary>
        protected virtual Task<LibraryObject> GetEditParent(LibraryObject obj)
        {
            return obj.ParentRef == null ? Task.FromResult<LibraryObject>(null) : _libraryService.GetObject(obj.ParentRef, Cancellation);
        }

        /// <summary>
        /// What hosts of the third object library version take besides the name: an icon read on demand.
        /// </summary>
        protected virtual void SetV2Data(IContentDescription content)
        {
            content.LazyIcon = new Lazy<byte[]>(() => ConvertContentIcon(ContentIconAssemblyComponentUri, ContentIconPackage));
        }

        /// <summary>
        /// Registers the content the editor makes with the host's object library, when the host has one.
        /// </summary>
        public static void Register(object apiObj, Func<DesignerContract, LibraryObjectEditor> create)
        {
            new DesignerContract(apiObj, FeaturesSupport.ObjectRepositoryV1).TryInvoke(contract =>
                contract.UnSafe().ObjectLibrary.Content.RegisterContent(description => create(contract).Describe(description, contract)));
        }

        /// <summary>
        /// The icon of a content kind as PNG bytes: the image resource named by the package in the
        /// resource dictionary at the given component address; null when there is none.
        /// </summary>
        public static byte[] ConvertContentIcon(string iconAssemblyComponentUri, string iconPackage)
        {
            try
            {
                var resources = (ResourceDictionary)Application.LoadComponent(new Uri(iconAssemblyComponentUri.Replace('\\', '/'), UriKind.Relative));
                if (resources[iconPackage] is not ImageSource image)
                    return null;

                var visual = new DrawingVisual();
                using (var context = visual.RenderOpen())
                    context.DrawImage(image, new Rect(0, 0, image.Width, image.Height));

                var bitmap = new RenderTargetBitmap((int)Math.Ceiling(image.Width), (int)Math.Ceiling(image.Height), 96, 96, PixelFormats.Pbgra32);
                bitmap.Render(visual);
                var encoder = new PngBitmapEncoder();
                encoder.Frames.Add(BitmapFrame.Create(bitmap));
                using var stream = new MemoryStream();
                encoder.Save(stream);
                return stream.ToArray();
            }
            catch (Exception e) when (e is IOException || e is InvalidOperationException || e is ArgumentException || e is System.Windows.Markup.XamlParseException)
            {
                return null;
            }
        }

        private void Describe(IContentDescription description, DesignerContract contract)
        {
            description.ContentName = ContentName;
            description.DisplayName = ContentDisplayName;
            description.Description = Description;
            description.DisplayColor = ContentDisplayColor;
            description.OnEdit = EditAsync;
            if (contract.With(FeaturesSupport.ObjectRepositoryV3).IsSupported())
                SetV2Data(description);
            else
                description.Icon = ConvertContentIcon(ContentIconAssemblyComponentUri, ContentIconPackage);
        }

        private async Task<bool?> EditAsync(IContentEditArgs args)
        {
            var obj = await _libraryService.GetObject(args.ObjectReference, Cancellation);
            if (obj == null)
                return false;

            var target = await _libraryService.FromLibraryObject(obj, GetSerializationInfo(obj.Type), args.ContentName, Cancellation);
            var parentObj = await GetEditParent(obj);
            var parent = parentObj == null ? null : await _libraryService.FromLibraryObject(parentObj, GetSerializationInfo(parentObj.Type), Cancellation);

            var result = await ShowEditor(target, parent);
            if (result?.Accepted == true && result.NewTarget != null)
                await _libraryService.UpdateObject(obj.Reference, new[] { result.NewTarget }, Cancellation);

            return result?.Accepted;
        }

        /// <summary>
        /// How an edit ended: accepted, cancelled or left undecided (null), and the content to keep.
        /// </summary>
        internal class EditResult
        {
            public EditResult(bool? accepted)
            {
                Accepted = accepted;
            }

            public bool? Accepted { get; }

            public IObjectReference NewTarget { get; set; }

            public static EditResult FromNewTarget(IObjectReference newTarget) => new EditResult(true) { NewTarget = newTarget };

            public static implicit operator EditResult(bool? accepted) => new EditResult(accepted);
        }
    }
}
