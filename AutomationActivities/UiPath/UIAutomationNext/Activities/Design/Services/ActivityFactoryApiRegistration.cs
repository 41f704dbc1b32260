/*
 * Registers activity factories with the Studio design API so that dropping object repository items
 * creates UI automation activities that are already configured. Initialize stores the library and
 * drop services in static fields, checks the "ActivityFactoryV4" feature, then registers each
 * factory for one or more content identifiers. Each registered callback parses the dropped content
 * string into a reference, and the creation methods resolve that reference through the library
 * service into an activity with its display name and its target or target app filled in.
 * Initialize must run before any callback fires, because the callbacks read the static fields.
 */
using System;
using System.Activities;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using UiPath.Platform.ObjectLibrary;
using UiPath.Semantic.Activities;
using UiPath.Shared.ObjectLibrary;
using UiPath.Shared.ObjectLibrary.Services;
using UiPath.Studio.Activities.Api;
using UiPath.Studio.Activities.Api.Activities;
using UiPath.Studio.Activities.Api.ObjectLibrary;
using UiPath.UIAutomationNext;
using UiPath.UIAutomationNext.Activities;
using UiPath.UIAutomationNext.Activities.Design.ActivityFactory;
using UiPath.UIAutomationNext.Activities.Design.Extensions;
using UiPath.UIAutomationNext.Activities.Design.Services.Contracts;
using UiPath.UIAutomationNext.Activities.Extensions;
using UiPath.UIAutomationNext.Activities.Triggers;
using UiPath.UIAutomationNext.Contracts;
using UiPath.UIAutomationNext.Extensions;
using UiPath.UIAutomationNext.Utils;
using TextHelper = UiPath.UIAutomationNext.Models.TextHelper;
using ILibraryService = UiPath.Shared.ObjectLibrary.ILibraryService;

namespace UiPath.UIAutomationNext.Activities.Design.Services
{
    internal static class ActivityFactoryApiRegistration
    {
        /// <summary>
        /// Set by Initialize and used when a creation method receives no library service;
        /// RegisterDataExtractionActivity always uses it. Creation calls need it non-null, because
        /// its methods are called without a null check.
        /// </summary>
        private static ILibraryService s_libraryService;
        /// <summary>
        /// Optional: every use goes through a null-conditional call, so a null value only skips
        /// registering loaded references with the drop service.
        /// </summary>
        private static IObjectRepositoryDropService s_objectRepositoryDropService;

        public static void Initialize(IWorkflowDesignApi designApi, ILibraryService libraryService = null, IObjectRepositoryDropService objectRepositoryDropService = null)
        {
            s_libraryService = libraryService;
            s_objectRepositoryDropService = objectRepositoryDropService;

            // The flag selects the registration API and the content formats accepted. Under V4,
            // extra ObjectRepository*Data content identifiers are registered and JSON content is
            // tried first.
            bool isV4 = designApi.HasFeature("ActivityFactoryV4");

            // Both extraction activities share this one content identifier and are registered for
            // it once each, whatever the flag says.
            var dataExtractName = "18f881f0-4676-4ddb-b34a-8e7c603c795d-ExtractMetadata";

            Register<NExtractDataFactory, NExtractData>(designApi, dataExtractName, RegisterDataExtractionActivity<NExtractDataFactory, NExtractData>, isV4);
            Register<NForEachUiElementFactory, NForEachUiElement>(designApi, dataExtractName, RegisterDataExtractionActivity<NForEachUiElementFactory, NForEachUiElement>, isV4);

            // Under V4 there are two application content names, so the application card factory is
            // registered once for each name; otherwise it is registered once.
            foreach (var targetAppContentName in GetTargetAppContentNames(isV4))
            {
                Register<NApplicationCardFactory, NApplicationCard>(designApi, targetAppContentName, reference => RegisterApplicationCardActivity(reference), isV4);
            }

            // Every factory in this loop is registered once per content name: once without V4 and
            // twice with it.
            foreach (var targetContentName in GetTargetContentNames(isV4))
            {
                Register<NClosePopupFactory, NClosePopup>(designApi, targetContentName, isV4);
                Register<NSetValueFactory, NSetValue>(designApi, targetContentName, isV4);
                Register<NCheckFactory, NCheck>(designApi, targetContentName, isV4);
                Register<NCheckStateFactory, NCheckState>(designApi, targetContentName, isV4);
                Register<NClickFactory, NClick>(designApi, targetContentName, isV4);
                Register<NGetTextFactory, NGetText>(designApi, targetContentName, isV4);
                Register<NSetTextFactory, NSetText>(designApi, targetContentName, isV4);
                Register<NGetAttributeGenericFactory, NGetAttributeGeneric<string>>(designApi, targetContentName, isV4);
                Register<NCheckElementFactory, NCheckElement>(designApi, targetContentName, isV4);
                Register<NHighlightFactory, NHighlight>(designApi, targetContentName, isV4);
                Register<NHoverFactory, NHover>(designApi, targetContentName, isV4);
                Register<NKeyboardShortcutFactory, NKeyboardShortcuts>(designApi, targetContentName, isV4);
                Register<NSelectItemFactory, NSelectItem>(designApi, targetContentName, isV4);
                Register<NMouseScrollFactory, NMouseScroll>(designApi, targetContentName, isV4);
                Register<NTakeScreenshotFactory, NTakeScreenshot>(designApi, targetContentName, isV4);
                Register<NTypeIntoFactory, NTypeInto>(designApi, targetContentName, isV4);
                Register<NInjectJsScriptFactory, NInjectJsScript>(designApi, targetContentName, isV4);
                // The SAP logon creation ignores the dropped reference and builds its activity
                // without reading the library.
                Register<NSAPLogonFactory, NSAPLogon>(designApi, targetContentName, reference => RegisterSAPLogonActivity(), isV4);
                Register<NDragAndDropFactory, NDragAndDrop>(designApi, targetContentName, isV4);
                Register<NNativeEventTriggerFactory, NNativeEventTrigger<EmptyArgs>>(designApi, targetContentName, isV4);
                Register<NKeyboardTriggerFactory, NKeyboardTrigger>(designApi, targetContentName, isV4);
                Register<NClickTriggerFactory, NClickTrigger>(designApi, targetContentName, isV4);

                Register<NSAPClickToolbarButtonFactory, NSAPClickToolbarButton>(designApi, targetContentName, isV4);
                Register<NSAPExpandALVTreeFactory, NSAPExpandALVTree>(designApi, targetContentName, isV4);
                Register<NSAPExpandALVHierarchicalTableFactory, NSAPExpandALVHierarchicalTable>(designApi, targetContentName, isV4);
                Register<NSAPExpandTreeFactory, NSAPExpandTree>(designApi, targetContentName, isV4);
                Register<NSAPSelectDatesInCalendarFactory, NSAPSelectDatesInCalendar>(designApi, targetContentName, isV4);
                Register<NSAPClickPictureOnScreenFactory, NSAPClickPictureOnScreen>(designApi, targetContentName, isV4);
                Register<NSAPTableCellScopeFactory, NSAPTableCellScope>(designApi, targetContentName, isV4);
            }
        }

        /// <summary>
        /// Ignores any reference and wraps the activity in a completed task, so it fits the
        /// Func&lt;string, Task&lt;TActivity&gt;&gt; shape that Register expects. The TargetApp is
        /// a fresh, unconfigured instance.
        /// </summary>
        internal static Task<NSAPLogon> RegisterSAPLogonActivity()
        {
            NSAPLogonFactory factory = new NSAPLogonFactory();

            var activity = factory.CreateActivity();
            activity.TargetApp = new TargetApp();

            return Task.FromResult(activity);
        }

        /// <summary>
        /// When the library has no object for the reference, the activity is returned exactly as
        /// the factory built it. Otherwise its display name and target app come from the object,
        /// which is loaded as screen data rather than target data.
        /// </summary>
        internal static async Task<NApplicationCard> RegisterApplicationCardActivity(string reference, ILibraryService libraryService = null)
        {
            NApplicationCardFactory factory = new NApplicationCardFactory();
            NApplicationCard activity = factory.CreateActivity();

            if (libraryService == null)
            {
                libraryService = s_libraryService;
            }

            // If neither the parameter nor the static field holds a service, this call throws.
            LibraryObject libObject = await libraryService.GetObject(reference, CancellationToken.None);

            if (libObject == null)
            {
                return activity;
            }

            SetDisplayName(activity, libObject.Name);
            IObjectReference objRepoData = await LoadAsync(libObject, libraryService, ObjectRepositoryScreenData.SerializationInfo);
            activity.TargetApp = objRepoData.GetTargetApp();

            return activity;
        }

        /// <summary>
        /// Builds the target activity through GetTargetBaseActivity, which also copies the extract
        /// settings. It then fetches the same library object again to read its extract metadata.
        /// When the service is a design library service, it takes the object's single child as the
        /// next link.
        /// </summary>
        internal static async Task<TActivity> RegisterDataExtractionActivity<TFactory, TActivity>(string reference)
            where TFactory : IActivityFactory<TActivity>, new()
            where TActivity : Activity, ITargetBase, IDataExtractionActivity
        {
            TActivity activity = await GetTargetBaseActivity<TFactory, TActivity>(
                reference,
                getAditionalData: (act, ord) => act.ExtractDataSettings = ord.GetExtractSettings());

            // A missing object here leaves the activity as GetTargetBaseActivity returned it.
            LibraryObject libObject = await s_libraryService.GetObject(reference, CancellationToken.None);

            if (libObject == null)
            {
                return activity;
            }

            // This is a direct cast, so a reference of any other IObjectReference type throws
            // InvalidCastException instead of being skipped.
            ExtractMetadataObjectReference extractMetadataObjectReference = (ExtractMetadataObjectReference)(await s_libraryService.FromLibraryObject(libObject, ExtractMetadataObjectReference.SerializationInfo, CancellationToken.None));

            // Null or empty metadata leaves ExtractMetadata at the factory's default.
            if (!string.IsNullOrEmpty(extractMetadataObjectReference.Value))
            {
                activity.ExtractMetadata = new InArgument<string>(new System.Activities.Expressions.Literal<string>(extractMetadataObjectReference.Value));
            }

            // Only a design library service can list children; with any other service, the
            // activity is returned without a next link.
            if (!(s_libraryService is IDesignLibraryService service))
            {
                return activity;
            }

            IEnumerable<LibraryObject> children = await service.GetChildren(reference, CancellationToken.None);

            // Exactly one child is required. For example, one child element sets NextLink, while
            // zero children or two children leave it unset.
            if (!children.Any() || children.Skip(1).Any())
            {
                return activity;
            }

            LibraryObject libChild = children.FirstOrDefault();
            // Loads the child as target data. LoadAsync also registers the child with the drop
            // service and looks up its parent screen.
            IObjectReference nextImageReference = await LoadAsync(libChild, s_libraryService, ObjectRepositoryTargetData.SerializationInfo);
            activity.NextLink = nextImageReference.GetTargetAnchorable();

            return activity;
        }

        /// <summary>
        /// Shared creation path for target activities. A missing library object yields the
        /// factory's default activity. Otherwise it sets the display name, sets Target from the
        /// loaded target data, and then runs the optional callback.
        /// </summary>
        internal static async Task<TActivity> GetTargetBaseActivity<TFactory, TActivity>(
            string reference,
            ILibraryService libraryService = null,
            Action<TActivity, IObjectRepositoryData> getAditionalData = null)
            where TFactory : IActivityFactory<TActivity>, new()
            where TActivity : Activity, ITargetBase
        {
            TFactory factory = new TFactory();
            TActivity activity = factory.CreateActivity();

            if (libraryService == null)
            {
                libraryService = s_libraryService;
            }

            LibraryObject libObject = await libraryService.GetObject(reference, CancellationToken.None);

            if (libObject == null)
            {
                return activity;
            }

            SetDisplayName(activity, libObject.Name);
            IObjectReference objRepoData = await LoadAsync(libObject, libraryService, ObjectRepositoryTargetData.SerializationInfo);
            activity.Target = objRepoData.GetTargetAnchorable();

            // The callback runs after Target is set, and only when the loaded reference also
            // implements IObjectRepositoryData; otherwise no extra data is copied.
            if (getAditionalData != null && objRepoData is IObjectRepositoryData objectRepositoryData)
            {
                getAditionalData(activity, objectRepositoryData);
            }

            return activity;
        }

        /// <summary>
        /// Overload for plain target activities. Its creation function is GetTargetBaseActivity
        /// with no explicit service, so it falls back to the static library service.
        /// </summary>
        private static void Register<TFactory, TActivity>(IWorkflowDesignApi designApi, string targetDataId, bool isV4)
            where TFactory : IActivityFactory<TActivity>, new()
            where TActivity : Activity, ITargetBase
        {
            Register<TFactory, TActivity>(designApi, targetDataId, reference => GetTargetBaseActivity<TFactory, TActivity>(reference), isV4);
        }

        /// <summary>
        /// Under V4, registration goes through RegisterArgs with an async factory. Otherwise the
        /// older overload gets a synchronous delegate that accepts only comma-separated content and
        /// waits on the task.
        /// </summary>
        private static void Register<TFactory, TActivity>(
            IWorkflowDesignApi designApi,
            string dataId,
            Func<string, Task<TActivity>> taskFunc,
            bool isV4)
            where TFactory : IActivityFactory<TActivity>, new()
            where TActivity : Activity
        {
            if (isV4)
            {
                RegisterWithArgs<TFactory, TActivity>(designApi, dataId, taskFunc);
            }
            else
            {
                designApi.ActivityFactory.Register(
                    typeof(TFactory),
                    content =>
                    {
                        string reference = EnsureReference(content, false);
                        // Result blocks the calling thread until the creation task finishes. A
                        // failure inside the task surfaces wrapped in an AggregateException.
                        return (taskFunc(reference).Result);
                    },
                    dataId);
            }

        }
        
        /// <summary>
        /// The async FactoryV4 delegate parses the content on every drop, trying JSON before the
        /// comma form, and awaits the creation function.
        /// </summary>
        private static void RegisterWithArgs<TFactory, TActivity>(
            IWorkflowDesignApi designApi,
            string dataId,
            Func<string, Task<TActivity>> factoryV4Func)
            where TFactory : IActivityFactory<TActivity>, new()
            where TActivity : Activity
        {
            var args = new RegisterArgs(typeof(TFactory), dataId)
            {
                FactoryV4 = async content =>
                {
                    string reference = EnsureReference(content, true);
                    return await factoryV4Func(reference);
                }
            };
            designApi.ActivityFactory.Register(args);
        }

        /// <summary>
        /// Converts the library object with the given serialization info and registers the result
        /// with the drop service. For elements, it also registers the parent screen. Conversion
        /// errors propagate, but any failure in the parent lookup is swallowed, so the converted
        /// reference is still returned.
        /// </summary>
        private static async Task<IObjectReference> LoadAsync(LibraryObject libObject, ILibraryService libraryService, SerializationInfo serializationInfo)
        {
            IObjectReference objRepoData = await libraryService.FromLibraryObject(libObject, serializationInfo, CancellationToken.None);
            s_objectRepositoryDropService?.Register(objRepoData);
            
            try
            {
                // Only objects of type "Element" that have a reference get a parent screen lookup;
                // screens and other types skip it.
                if (libObject?.Reference != null && libObject.Type == "Element")
                {
                    var parentScreen = await libraryService.GetFirstParent(libObject, "Screen", CancellationToken.None);
                    var screenObjectReference = await libraryService.FromLibraryObject(parentScreen, ObjectRepositoryScreenData.SerializationInfo, CancellationToken.None);
                    s_objectRepositoryDropService?.RegisterParent(libObject.Reference, screenObjectReference);
                }
            }
            catch { }
            
            return objRepoData;
        }

        /// <summary>
        /// Returns only the reference part and discards the source id. Unparseable content throws
        /// an ArgumentException whose message is the word "content".
        /// </summary>
        private static string EnsureReference(string content, bool isV4)
        {
            if (!TryParseContent(content, isV4, out string sourceId, out string reference))
            {
                throw new ArgumentException(nameof(content));
            }

            return reference;
        }

        /// <summary>
        /// Accepts JSON (V4 only) or "sourceId,reference". For example, "abc, def" yields sourceId
        /// "abc" and reference "def" after trimming. In "a,b,c", the reference is "b" and any
        /// further parts are ignored. A single part, or null or empty content, returns false.
        /// </summary>
        private static bool TryParseContent(string content, bool isV4, out string sourceId, out string reference)
        {
            sourceId = null;
            reference = null;

            if (string.IsNullOrEmpty(content))
            {
                return false;
            }

            // A JSON failure falls through to the comma split, so V4 accepts both formats.
            if (isV4 && TryParseContentByJson(content, out sourceId, out reference))
            {
                return true;
            }

            var parts = content.Split(',');
            if (parts.Length < 2)
            {
                return false;
            }

            sourceId = parts[0].Trim();
            reference = parts[1].Trim();

            return true;
        }

        /// <summary>
        /// Builds the display name from the library object's name. TryGetTargetDisplayName may
        /// supply a replacement, and the result is formatted by TextHelper. An application card
        /// takes the name alone; other activities keep their own name and append the quoted target.
        /// For example, an activity named "Click" with target "Submit" becomes "Click 'Submit'" if
        /// the formatting leaves the text unchanged.
        /// </summary>
        private static void SetDisplayName(Activity activity, string libObjectName)
        {
            var displayName = libObjectName.TryGetTargetDisplayName(activity?.GetDisplayName());
            if (!displayName.IsNullOrEmpty())
            {
                libObjectName = displayName;
            }

            var name = TextHelper.FormatTargetText(libObjectName, true);

            // Application cards take the formatted name as their whole display name, and their
            // IsDisplayNameAuto flag is cleared at the same time.
            if (activity is NApplicationCard)
            {
                activity.DisplayName = name;
                ((NApplicationCard)activity).IsDisplayNameAuto = false;
            }
            else
            {
                var activityName = activity.GetDisplayName();
                activity.DisplayName = $"{activityName} '{name}'";
            }
        }

        /// <summary>
        /// Lazily yields the content identifiers for target activities: the first always, the
        /// second only under V4.
        /// </summary>
        private static IEnumerable<string> GetTargetContentNames(bool isV4)
        {
            yield return "18f881f0-4676-4ddb-b34a-8e7c603c795d-TargetAnchorable";

            if (isV4)
            {
                yield return "18f881f0-4676-4ddb-b34a-8e7c603c795d-ObjectRepositoryTargetData";
            }
        }

        /// <summary>
        /// Same pattern for application cards: the first identifier always, the screen data
        /// identifier only under V4.
        /// </summary>
        private static IEnumerable<string> GetTargetAppContentNames(bool isV4)
        {
            yield return "18f881f0-4676-4ddb-b34a-8e7c603c795d-TargetApp";

            if (isV4)
            {
                yield return "18f881f0-4676-4ddb-b34a-8e7c603c795d-ObjectRepositoryScreenData";
            }
        }

        /// <summary>
        /// Any exception, including invalid JSON or a literal null that leaves creationData null,
        /// returns false so the caller can try the comma format. A JSON object without these
        /// properties still returns true, with null values.
        /// </summary>
        private static bool TryParseContentByJson(string input, out string sourceId, out string reference)
        {
            sourceId = default;
            reference = default;

            try
            {
                var creationData = Newtonsoft.Json.JsonConvert.DeserializeObject<ActivityCreationObjectData>(input);

                sourceId = creationData.Id;
                reference = creationData.Reference;
                return true;
            }
            catch
            {
                return false;
            }
        }
    }
}
