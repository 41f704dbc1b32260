using System;
using System.Threading;
using System.Threading.Tasks;
using AutomationActivities.Tests.AutomationCore;
using AutomationActivities.Tests.Designers;
using UiPath;
using UiPath.Core;
using UiPath.Core.Activities;
using UiPath.Core.Activities.ScopeActivities;
using UiPath.Core.Activities.Services;
using UiPath.Platform.ObjectLibrary;
using UiPath.Shared.Contracts;
using UiPath.Shared.ObjectLibrary.Design;
using UiPath.Shared.ObjectLibrary.Services;
using UiPath.Studio.Activities.Api;
using UiPath.Studio.Activities.Api.ObjectLibrary;
using Xunit;

namespace AutomationActivities.Tests.ObjectLibrary
{
    /// <summary>
    /// The workflow runtime does not run under Mono, so the classic references (which hold its
    /// arguments) are not made here: their contents are stored as the library keeps them, and the
    /// search reads them with the serialization info that the references' metadata names.
    /// </summary>
    public class ClassicLibrarySearchTests
    {
        private static readonly CancellationToken None = CancellationToken.None;

        /// <summary>
        /// The selector is escaped because its quotes and angle brackets sit inside an XML
        /// attribute. The clr-namespace and assembly let the stored content resolve to the classic
        /// types.
        /// </summary>
        private static string Xaml(string type, string clrNamespace, string selector) =>
            $"<{type} Selector=\"{System.Security.SecurityElement.Escape(selector)}\" xmlns=\"clr-namespace:{clrNamespace};assembly=AutomationActivities\" />";

        /// <summary>The host's object library with one writable source, as the designers reach it.</summary>
        private static Func<string, DesignerContract> Host(ObjectRepository source)
        {
            // Id and Uri are both the repository id, and CanWrite marks the source as writable.
            var sourceInfo = new HostApi<IObjectSource>().With("get_Id", source.Id).With("get_Uri", source.Id).With("get_CanWrite", true).Object;
            var changed = new HostApi<ISourcesChangedArgs>().With("get_DefaultSource", sourceInfo).With("get_ObjectSources", new[] { sourceInfo }).Object;
            // The callback runs at once with the one-source arguments, so the source is known as
            // soon as the service subscribes.
            var objects = new HostApi<IObjectOperations>().With("InvokeOnSourcesChanged", args =>
            {
                ((Action<ISourcesChangedArgs>)args[0])(changed);
                return null;
            }).Object;
            var library = new HostApi<UiPath.Studio.Activities.Api.ObjectLibrary.ILibraryService>().With("get_Objects", objects).Object;
            // Every feature is reported present.
            var api = new HostApi<IWorkflowDesignApi>().With("HasFeature", _ => true).With("get_ObjectLibrary", library).Object;
            // Each feature gets its own contract over the same host api.
            return feature => new DesignerContract(api, feature);
        }

        [Fact]
        public async Task TheIndicatedElementAndItsWindowAreFoundAmongTheStoredClassicTargetsAndWindows()
        {
            var id = Guid.NewGuid().ToString();
            // A fresh id per run keeps this repository apart from any other.
            var source = ObjectRepository.Open(id, id);
            var app = await source.Add(new LibraryObject("App") { Name = "Notepad" }, None);
            var screen = await source.Add(new LibraryObject("Screen") { Name = "Main" }, None, app.Reference);
            var save = await source.Add(new LibraryObject("Element") { Name = "Save" }, None, screen.Reference);
            var open = await source.Add(new LibraryObject("Element") { Name = "Open" }, None, screen.Reference);
            // The screen's window is stored as "TargetWindow" and the elements as
            // "TargetAnchorable". The search reads each kind with the serialization info passed to
            // it.
            await source.AddContent(screen.Reference, "TargetWindow", Xaml(nameof(TargetWindowReference), "UiPath.Core.Activities.ScopeActivities", "<wnd app='notepad.exe' />"), None);
            await source.AddContent(save.Reference, "TargetAnchorable", Xaml(nameof(Target), "UiPath.Core.Activities", "<wnd app='notepad.exe' /><ctrl name='Save' />"), None);
            await source.AddContent(open.Reference, "TargetAnchorable", Xaml(nameof(Target), "UiPath.Core.Activities", "<wnd app='notepad.exe' /><ctrl name='Open' />"), None);
            // Save is the second control, so it must be found by its selector, not by position.
            var start = new DriverStart("<desktop><wnd app='notepad.exe'><ctrl name='Open' /><ctrl name='Save' /></wnd></desktop>");
            var saveButton = start.Find("<ctrl name='Save' />");
            var window = start.Window;
            var search = new LibrarySearchService(new UiNodeProvider());
            // The instance is dropped; only its construction, which receives the search, matters
            // here.
            _ = new DesignLibraryService(Host(source), search);
            IObjectRepositoryMetadataProvider targets = new Target.MetadataProvider(), windows = new TargetWindowReference.MetadataProvider();

            var element = await search.Search(UiElement.From(saveButton), "Element", targets.SerializationInfo, None);
            var screenFound = await search.Search(UiElement.From(window), "Screen", windows.SerializationInfo, None);
            // The window is stored only as a screen, so among elements it finds nothing.
            var notStored = await search.Search(UiElement.From(window), "Element", targets.SerializationInfo, None);

            Assert.Equal(save.Reference, element);
            Assert.Equal(screen.Reference, screenFound);
            Assert.Null(notStored);
        }
    }
}
