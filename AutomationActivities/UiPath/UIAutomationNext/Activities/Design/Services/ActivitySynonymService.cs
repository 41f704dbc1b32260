/*
 * Holds a fixed table that pairs activity types with lists of synonym strings, and hands every
 * pair to the design API's ActivitySynonymService when Initialize receives an object implementing
 * IWorkflowDesignApi. The table is built once, when the class is first touched, by reading string
 * properties of the UiPath_UIAutomationNext resource class. Initialize then walks the table and
 * makes one SetActivitySynonyms call per type. Nothing is registered until Initialize runs, and
 * calling it with any other kind of object leaves the service untouched. The same synonym string
 * may be listed under several types; only the type keys must be unique.
 */
using System;
using System.Collections.Generic;
using UiPath.UIAutomationNext.Activities.Triggers;
using UiPath.UIAutomationNext.Properties;

namespace UiPath.UIAutomationNext.Activities.Design.Services;

/// <summary>
/// Static, with Mapping as its only state, so it is used through Initialize or by reading Mapping
/// directly; there is no instance to create or dispose.
/// </summary>
internal static class ActivitySynonymService
{
    /// <summary>
    /// Keyed by Type, with one entry per activity, 17 as the table stands. The collection
    /// initializer calls Add for each entry, so listing the same type twice throws
    /// ArgumentException during type initialization, and every later access to the class then fails
    /// with TypeInitializationException. Synonyms may repeat across entries: Scrape, DataScraping
    /// and GetScreenData appear under both NExtractData and NGetText. The resource properties are
    /// read once, here, so later changes to what they return do not reach Mapping. Readonly fixes
    /// only the reference; whatever entries the dictionary holds when Initialize runs are what gets
    /// registered.
    /// </summary>
    internal static readonly Dictionary<Type, IReadOnlyCollection<string>> Mapping =
        new()
        {
            //NApplicationCard
            {
                typeof(NApplicationCard), new[]
                {
                    UiPath_UIAutomationNext.ActivitySynonymOpenBrowser,
                    UiPath_UIAutomationNext.ActivitySynonymAttachBrowser,
                    UiPath_UIAutomationNext.ActivitySynonymOpenApplication,
                    UiPath_UIAutomationNext.ActivitySynonymAttachWindow,
                    UiPath_UIAutomationNext.ActivitySynonymUseBrowser,
                    UiPath_UIAutomationNext.ActivitySynonymNavigate,
                    UiPath_UIAutomationNext.ActivitySynonymUrl,
                    UiPath_UIAutomationNext.ActivitySynonymChrome,
                    UiPath_UIAutomationNext.ActivitySynonymEdge,
                    UiPath_UIAutomationNext.ActivitySynonymWebAddress
                }
            },
            //Monitoring - Triggers - NNativeEventTrigger<EmptyArgs>
            {
                typeof(NNativeEventTrigger<EmptyArgs>), new[]
                {
                    UiPath_UIAutomationNext.ActivitySynonymAppeared,
                    UiPath_UIAutomationNext.ActivitySynonymDisappeared,
                    UiPath_UIAutomationNext.ActivitySynonymTextChanged,
                    UiPath_UIAutomationNext.ActivitySynonymTitleChanged,
                    UiPath_UIAutomationNext.ActivitySynonymFocusGained,
                    UiPath_UIAutomationNext.ActivitySynonymFocusLost,
                    UiPath_UIAutomationNext.ActivitySynonymFocusChanged,
                    UiPath_UIAutomationNext.ActivitySynonymStateChanged,
                    UiPath_UIAutomationNext.ActivitySynonymSelectionChanged,
                    UiPath_UIAutomationNext.ActivitySynonymLocationChanged,
                    UiPath_UIAutomationNext.ActivitySynonymForegroundGained,
                    UiPath_UIAutomationNext.ActivitySynonymForegroundLost,
                    UiPath_UIAutomationNext.ActivitySynonymForegroundChanged,
                    UiPath_UIAutomationNext.ActivitySynonymMinimized,
                    UiPath_UIAutomationNext.ActivitySynonymRestored,
                    UiPath_UIAutomationNext.ActivitySynonymKeyPressed,
                    UiPath_UIAutomationNext.ActivitySynonymClick,
                    UiPath_UIAutomationNext.ActivitySynonymMouseMove,
                    UiPath_UIAutomationNext.ActivitySynonymEnabled,
                    UiPath_UIAutomationNext.ActivitySynonymDisabled,
                    UiPath_UIAutomationNext.ActivitySynonymMouseEntered,
                    UiPath_UIAutomationNext.ActivitySynonymMouseExited,
                    UiPath_UIAutomationNext.ActivitySynonymCellSelected,
                    UiPath_UIAutomationNext.ActivitySynonymCellValueChanged,
                    UiPath_UIAutomationNext.ActivitySynonymMousePressed,
                    UiPath_UIAutomationNext.ActivitySynonymMouseReleased,
                    UiPath_UIAutomationNext.ActivitySynonymMenuSelected,
                    UiPath_UIAutomationNext.ActivitySynonymMenuDeselected,
                    UiPath_UIAutomationNext.ActivitySynonymMenuCanceled,
                    UiPath_UIAutomationNext.ActivitySynonymPopupMenuVisible,
                    UiPath_UIAutomationNext.ActivitySynonymPopupMenuInvisible,
                    UiPath_UIAutomationNext.ActivitySynonymPopupMenuCanceled
                }
            },
            //Conditions and Checks - NCheckState
            {
                typeof(NCheckState), new[]
                {
                    UiPath_UIAutomationNext.ActivitySynonymElementExist,
                    UiPath_UIAutomationNext.ActivitySynonymTextExists,
                    UiPath_UIAutomationNext.ActivitySynonymOCRTextExists,
                    UiPath_UIAutomationNext.ActivitySynonymImageExists,
                    UiPath_UIAutomationNext.ActivitySynonymOnImageAppear,
                    UiPath_UIAutomationNext.ActivitySynonymOnImageVanish,
                    UiPath_UIAutomationNext.ActivitySynonymWaitElementVanish,
                    UiPath_UIAutomationNext.ActivitySynonymOnElementAppear,
                    UiPath_UIAutomationNext.ActivitySynonymOnElementDisappear
                }
            },
            //Computer User - Keyboard and Mouse - NKeyboardShortcuts - SendHotkeys
            {
                typeof(NKeyboardShortcuts), new[]
                {
                    UiPath_UIAutomationNext.ActivitySynonymSendHotkeys
                }
            },
            // "Browser - Navigation - NNavigateBrowser
            {
                typeof(NNavigateBrowser), new[]
                {
                    UiPath_UIAutomationNext.ActivitySynonymGoBack,
                    UiPath_UIAutomationNext.ActivitySynonymGoForward,
                    UiPath_UIAutomationNext.ActivitySynonymGoHome,
                    UiPath_UIAutomationNext.ActivitySynonymCloseTab,
                    UiPath_UIAutomationNext.ActivitySynonymRefreshBrowser
                }
            },
            // Browser - Navigation - NGoToUrl
            {
                typeof(NGoToUrl), new[]
                {
                    UiPath_UIAutomationNext.ActivitySynonymNavigateTo
                }
            },
            // Browser - Scraping - NExtractData
            {
                typeof(NExtractData), new[]
                {
                    UiPath_UIAutomationNext.ActivitySynonymExtractStructuredData,
                    UiPath_UIAutomationNext.ActivitySynonymScrape,
                    UiPath_UIAutomationNext.ActivitySynonymDataScraping,
                    UiPath_UIAutomationNext.ActivitySynonymGetScreenData,
                    UiPath_UIAutomationNext.ActivitySynonymCopy,
                    UiPath_UIAutomationNext.ActivitySynonymCopyData,
                    UiPath_UIAutomationNext.ActivitySynonymExtractData
                }
            },
            // Browser - Scraping - NTypeInto modern
            {
                typeof(NTypeInto), new[]
                {
                    UiPath_UIAutomationNext.ActivitySynonymTypeSecureText
                }
            },
            // Computer User - Mouse - NClick folder "Application/Computer User/Mouse/Atom Activities.NClick"
            {
                typeof(NClick), new []
                {
                    UiPath_UIAutomationNext.ActivitySynonymClickText,
                    UiPath_UIAutomationNext.ActivitySynonymDoubleClickText,
                    UiPath_UIAutomationNext.ActivitySynonymClickImage,
                    UiPath_UIAutomationNext.ActivitySynonymDoubleClickImage,
                    UiPath_UIAutomationNext.ActivitySynonymClickOCRText,
                    UiPath_UIAutomationNext.ActivitySynonymDoubleClickOCRText
                }
            },
            // Compute User - Mouse - NHover folder "Application/Computer User/Mouse/Atom Activities.NHover"
            {
                typeof(NHover), new []
                {
                    UiPath_UIAutomationNext.ActivitySynonymHoverText,
                    UiPath_UIAutomationNext.ActivitySynonymHoverImage,
                    UiPath_UIAutomationNext.ActivitySynonymHoverOCRText
                }
            },
            // Computer User - Read and Write folder "Application/Computer User/Read and Write/Atom Activities.NGetText"
            {
                typeof(NGetText), new []
                {
                    UiPath_UIAutomationNext.ActivitySynonymGetFullText,
                    UiPath_UIAutomationNext.ActivitySynonymGetVisibleText,
                    UiPath_UIAutomationNext.ActivitySynonymScrape,
                    UiPath_UIAutomationNext.ActivitySynonymDataScraping,
                    UiPath_UIAutomationNext.ActivitySynonymGetScreenData
                }
            },
            // Computer User - Inputs folder "Application/Computer User/Inputs/Atom Activities.NSelectItem"
            {
                typeof(NSelectItem), new []
                {
                    UiPath_UIAutomationNext.ActivitySynonymSelectItemDropdown
                }
            },
            // Browser - Navigation - NSetRuntimeBrowser
            {
                typeof(NSetRuntimeBrowser),
                new[]
                {
                    UiPath_UIAutomationNext.ActivitySynonymConfigureRuntimeBrowser,
                    UiPath_UIAutomationNext.ActivitySynonymConfigureExecutionBrowser,
                    UiPath_UIAutomationNext.ActivitySynonymChangeExecutionBrowser,
                    UiPath_UIAutomationNext.ActivitySynonymChangeRuntimeBrowser,
                    UiPath_UIAutomationNext.ActivitySynonymUpdateExecutionBrowser,
                    UiPath_UIAutomationNext.ActivitySynonymUpdateRuntimeBrowser,
                    UiPath_UIAutomationNext.ActivitySynonymSelectRuntimeBrowser,
                    UiPath_UIAutomationNext.ActivitySynonymSelectExecutionBrowser,
                    UiPath_UIAutomationNext.ActivitySynonymChooseRuntimeBrowser,
                    UiPath_UIAutomationNext.ActivitySynonymChooseExecutionBrowser,
                    UiPath_UIAutomationNext.ActivitySynonymSetRuntimeBrowser,
                    UiPath_UIAutomationNext.ActivitySynonymSetExecutionBrowser
                }
            },
            // ClosePopup activity
            {
                typeof(NClosePopup),
                new[]
                {
                    UiPath_UIAutomationNext.ActivitySynonymClosePopup,
                    UiPath_UIAutomationNext.ActivitySynonymUnexpectedPopup,
                    UiPath_UIAutomationNext.ActivitySynonymDismissPopup,
                    UiPath_UIAutomationNext.ActivitySynonymPopup,
                    UiPath_UIAutomationNext.ActivitySynonymPopupAlternative,
                    UiPath_UIAutomationNext.ActivitySynonymAlert,
                    UiPath_UIAutomationNext.ActivitySynonymBanner,
                    UiPath_UIAutomationNext.ActivitySynonymNotification,
                    UiPath_UIAutomationNext.ActivitySynonymModal,
                    UiPath_UIAutomationNext.ActivitySynonymInPagePopup,
                    UiPath_UIAutomationNext.ActivitySynonymSplashScreen
                }
            },
            // SetValue activity
            {
                typeof(Semantic.Activities.NSetValue),
                new[]
                {
                    UiPath_UIAutomationNext.ActivitySynonymAssignValue,
                    UiPath_UIAutomationNext.ActivitySynonymConfigureValue,
                    UiPath_UIAutomationNext.ActivitySynonymUpdateValue,
                    UiPath_UIAutomationNext.ActivitySynonymInputValue,
                    UiPath_UIAutomationNext.ActivitySynonymModifyValue,
                    UiPath_UIAutomationNext.ActivitySynonymDefineValue
                }
            },
            // Extract form data activity
            {
                typeof(Semantic.Activities.NExtractFormDataGeneric<>),
                new[]
                {
                    UiPath_UIAutomationNext.ActivitySynonymRetrieveFormData,
                    UiPath_UIAutomationNext.ActivitySynonymGatherFormData,
                    UiPath_UIAutomationNext.ActivitySynonymCollectFormData,
                    UiPath_UIAutomationNext.ActivitySynonymPullFormData,
                    UiPath_UIAutomationNext.ActivitySynonymExtractFormInfo,
                    UiPath_UIAutomationNext.ActivitySynonymObtainFormData,
                    UiPath_UIAutomationNext.ActivitySynonymGetFormData,
                    UiPath_UIAutomationNext.ActivitySynonymAcquireFormData
                }
            },
            // UITask activity (UIAct)
            {
                typeof(Semantic.Activities.NUITask),
                new[]
                {
                    UiPath_UIAutomationNext.ActivitySynonymUITask,
                    UiPath_UIAutomationNext.ActivitySynonymUIAct,
                    UiPath_UIAutomationNext.ActivitySynonymUIAgent,
                    UiPath_UIAutomationNext.ActivitySynonymComputerUse
                }
            }
        };

    /// <summary>
    /// Takes the API as a plain object, so the caller needs no compile-time reference to
    /// IWorkflowDesignApi; the object must implement that interface for anything to happen. It may
    /// be called more than once, and each call sends the whole table again.
    /// </summary>
    public static void Initialize(object api)
    {
        // The negated type pattern is true for null as well as for an object of any other type, so
        // both take the early return below instead of throwing.
        if (api is not Studio.Activities.Api.IWorkflowDesignApi designApi)
        {
            // No error and no log: an unsupported API simply means no synonyms are registered.
            return;
        }

        // Enumerates the dictionary's key/value pairs. Dictionary does not promise an enumeration
        // order, so nothing should depend on types being registered in the order they are written
        // above.
        foreach (var entry in Mapping)
        {
            // The key is passed exactly as stored. It may be a closed generic such as
            // NNativeEventTrigger<EmptyArgs> or the open definition NExtractFormDataGeneric<>, and
            // these are distinct Type objects. The value is the string array from the table, typed
            // as IReadOnlyCollection<string>.
            designApi.ActivitySynonymService.SetActivitySynonyms(entry.Key, entry.Value);
        }
    }
}
