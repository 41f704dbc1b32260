/*
 * Declares one design-time factory per UI automation activity, each tagged with an
 * ActivityFiltering attribute whose ActivityFilterType value (All, Web, Build, WebInBrowser or
 * BrowserExtension) classifies it. Most factories derive from ActivityBaseFactory<T>, so creation
 * goes through ServiceResolver to IActivityFactoryService.Create<T>(), and the closed activity
 * type is the only input. The factories for NApplicationCard and NSAPLogon implement the factory
 * interfaces directly and call dedicated service methods instead. A few factories also expose a
 * constructor that takes an argument-creation delegate and hand it to the base unchanged.
 */
using System;
using System.Activities;
using System.Activities.Presentation;
using System.ComponentModel;
using System.Windows;
using UiPath.UIAutomationNext.Activities.Design.Services;
using UiPath.UIAutomationNext.Activities.Services.Contracts;
using UiPath.UIAutomationNext.Attributes;
using UiPath.UIAutomationNext.Enums;

namespace UiPath.UIAutomationNext.Activities.Design.ActivityFactory
{
    /// <summary>
    /// Implements both factory interfaces itself instead of deriving from ActivityBaseFactory,
    /// because it calls the service's CreateApplicationCard method rather than the generic
    /// Create&lt;T&gt;.
    /// </summary>
    [ActivityFiltering(ActivityFilterType.All)]
    public class NApplicationCardFactory : IActivityFactory<NApplicationCard>, IActivityTemplateFactory<NApplicationCard>
    {
        public NApplicationCard CreateActivity()
        {
            return ServiceResolver.Get<IActivityFactoryService>().CreateApplicationCard();
        }
        /// <summary>
        /// Template entry point; target and dataObject are not read, so every drop gives the same
        /// result as calling CreateActivity.
        /// </summary>
        public NApplicationCard Create(DependencyObject target, IDataObject dataObject)
        {
            return CreateActivity();
        }
    }

    /// <summary>
    /// Offers a second constructor that forwards createArgument to the base; the parameterless
    /// constructor leaves the base's delegate field null.
    /// </summary>
    [ActivityFiltering(ActivityFilterType.All)]
    public class NClosePopupFactory : ActivityBaseFactory<NClosePopup>
    {
        public NClosePopupFactory()
        { }

        public NClosePopupFactory(Func<string, Type, object> createArgument) : base(createArgument)
        { }
    }

    /// <summary>
    /// Creates the NSetValue type from the UiPath.Semantic.Activities namespace, so the fully
    /// qualified name is spelled out; this factory also offers the delegate constructor.
    /// </summary>
    [ActivityFiltering(ActivityFilterType.All)]
    public class NSetValueFactory : ActivityBaseFactory<UiPath.Semantic.Activities.NSetValue>
    {
        public NSetValueFactory()
        { }

        public NSetValueFactory(Func<string, Type, object> createArgument) : base(createArgument)
        { }
    }

    /// <summary>
    /// Closes the generic extract-form-data activity over object, so the service is asked for
    /// exactly NExtractFormDataGeneric&lt;object&gt;. A factory for any other type argument would
    /// need its own class.
    /// </summary>
    [ActivityFiltering(ActivityFilterType.All)]
    public class NExtractFormDataFactory
        : ActivityBaseFactory<UiPath.Semantic.Activities.NExtractFormDataGeneric<object>>
    {
        public NExtractFormDataFactory()
        { }

        public NExtractFormDataFactory(Func<string, Type, object> createArgument)
            : base(createArgument)
        { }
    }

    /// <summary>
    /// NFillForm also comes from the Semantic namespace and, like the two factories above, can be
    /// built with an argument-creation delegate.
    /// </summary>
    [ActivityFiltering(ActivityFilterType.All)]
    public class NFillFormFactory
        : ActivityBaseFactory<UiPath.Semantic.Activities.NFillForm>
    {
        public NFillFormFactory()
        { }

        public NFillFormFactory(Func<string, Type, object> createArgument)
            : base(createArgument)
        { }
    }

    /// <summary>
    /// From here on, each factory declares only a parameterless constructor, so none of them can be
    /// built with an argument-creation delegate.
    /// </summary>
    [ActivityFiltering(ActivityFilterType.All)]
    public class NCheckFactory : ActivityBaseFactory<NCheck>
    {
        public NCheckFactory()
        { }
    }
    
    [ActivityFiltering(ActivityFilterType.All)]
    public class NClickFactory : ActivityBaseFactory<NClick>
    {
        public NClickFactory()
        { }
    }

    [ActivityFiltering(ActivityFilterType.All)]
    public class NMouseScrollFactory : ActivityBaseFactory<NMouseScroll>
    {
        public NMouseScrollFactory()
        { }
    }
    
    [ActivityFiltering(ActivityFilterType.All)]
    public class NCheckStateFactory : ActivityBaseFactory<NCheckState>
    {
        public NCheckStateFactory()
        { }
    }

    /// <summary>
    /// Tagged Web rather than All, unlike the click, check and text factories around it.
    /// </summary>
    [ActivityFiltering(ActivityFilterType.Web)]
    public class NExtractDataFactory : ActivityBaseFactory<NExtractData>
    {
        public NExtractDataFactory()
        { }
    }

    [ActivityFiltering(ActivityFilterType.All)]
    public class NGetTextFactory : ActivityBaseFactory<NGetText>
    {
        public NGetTextFactory()
        { }
    }

    /// <summary>
    /// Tagged Build, while the neighbouring get-text and get-attribute factories are tagged All.
    /// </summary>
    [ActivityFiltering(ActivityFilterType.Build)]
    public class NSetTextFactory : ActivityBaseFactory<NSetText>
    {
        public NSetTextFactory()
        { }
    }

    /// <summary>
    /// Closes NGetAttributeGeneric over string, so the service is asked for
    /// NGetAttributeGeneric&lt;string&gt; specifically.
    /// </summary>
    [ActivityFiltering(ActivityFilterType.All)]
    public class NGetAttributeGenericFactory : ActivityBaseFactory<NGetAttributeGeneric<string>>
    {
        public NGetAttributeGenericFactory()
        { }
    }

    [ActivityFiltering(ActivityFilterType.All)]
    public class NCheckElementFactory : ActivityBaseFactory<NCheckElement>
    {
        public NCheckElementFactory()
        { }
    }

    [ActivityFiltering(ActivityFilterType.All)]
    public class NHighlightFactory : ActivityBaseFactory<NHighlight>
    {
        public NHighlightFactory()
        { }
    }

    [ActivityFiltering(ActivityFilterType.All)]
    public class NHoverFactory : ActivityBaseFactory<NHover>
    {
        public NHoverFactory()
        { }
    }

    [ActivityFiltering(ActivityFilterType.All)]
    public class NSelectItemFactory : ActivityBaseFactory<NSelectItem>
    {
        public NSelectItemFactory()
        { }
    }

    [ActivityFiltering(ActivityFilterType.All)]
    public class NTypeIntoFactory : ActivityBaseFactory<NTypeInto>
    {
        public NTypeIntoFactory()
        { }
    }

    /// <summary>
    /// Creates NKeyboardShortcuts even though the factory name is singular; search by the type
    /// argument when looking for it.
    /// </summary>
    [ActivityFiltering(ActivityFilterType.All)]
    public class NKeyboardShortcutFactory : ActivityBaseFactory<NKeyboardShortcuts>
    {
        public NKeyboardShortcutFactory()
        { }
    }

    [ActivityFiltering(ActivityFilterType.All)]
    public class NNavigateBrowserFactory : ActivityBaseFactory<NNavigateBrowser>
    {
        public NNavigateBrowserFactory()
        { }
    }

    [ActivityFiltering(ActivityFilterType.All)]
    public class NGoToUrlFactory : ActivityBaseFactory<NGoToUrl>
    {
        public NGoToUrlFactory()
        { }
    }

    [ActivityFiltering(ActivityFilterType.All)]
    public class NGetUrlFactory : ActivityBaseFactory<NGetUrl>
    {
        public NGetUrlFactory()
        { }
    }

    [ActivityFiltering(ActivityFilterType.All)]
    public class NTakeScreenshotFactory : ActivityBaseFactory<NTakeScreenshot>
    {
        public NTakeScreenshotFactory()
        { }
    }

    /// <summary>
    /// The only factory in this file tagged BrowserExtension.
    /// </summary>
    [ActivityFiltering(ActivityFilterType.BrowserExtension)]
    public class NInjectJsScriptFactory : ActivityBaseFactory<NInjectJsScript>
    {
        public NInjectJsScriptFactory()
        { }
    }

    /// <summary>
    /// Tagged WebInBrowser, like the get and set browser data factories further down.
    /// </summary>
    [ActivityFiltering(ActivityFilterType.WebInBrowser)]
    public class NSetRuntimeBrowserFactory : ActivityBaseFactory<NSetRuntimeBrowser>
    {
        public NSetRuntimeBrowserFactory()
        { }
    }

    /// <summary>
    /// Each SAP factory combines the Web filter with System.ComponentModel's [Browsable(true)],
    /// which marks the type as browsable for component-model consumers.
    /// </summary>
    [ActivityFiltering(ActivityFilterType.Web)]
    [Browsable(true)]
    public class NSAPCallTransactionFactory : ActivityBaseFactory<NSAPCallTransaction>
    {
        public NSAPCallTransactionFactory()
        { }
    }

    [ActivityFiltering(ActivityFilterType.Web)]
    [Browsable(true)]
    public class NSAPReadStatusbarFactory : ActivityBaseFactory<NSAPReadStatusbar>
    {
        public NSAPReadStatusbarFactory()
        { }
    }

    [ActivityFiltering(ActivityFilterType.Web)]
    [Browsable(true)]
    public class NSAPSelectDatesInCalendarFactory : ActivityBaseFactory<NSAPSelectDatesInCalendar>
    {
        public NSAPSelectDatesInCalendarFactory()
        { }
    }

    [ActivityFiltering(ActivityFilterType.Web)]
    [Browsable(true)]
    public class NSAPClickPictureOnScreenFactory : ActivityBaseFactory<NSAPClickPictureOnScreen>
    {
        public NSAPClickPictureOnScreenFactory()
        { }
    }

    [ActivityFiltering(ActivityFilterType.Web)]
    [Browsable(true)]
    public class NSAPSelectMenuItemFactory : ActivityBaseFactory<NSAPSelectMenuItem>
    {
        public NSAPSelectMenuItemFactory()
        { }
    }

    [ActivityFiltering(ActivityFilterType.Web)]
    [Browsable(true)]
    public class NSAPClickToolbarButtonFactory : ActivityBaseFactory<NSAPClickToolbarButton>
    {
        public NSAPClickToolbarButtonFactory()
        { }
    }

    [ActivityFiltering(ActivityFilterType.Web)]
    [Browsable(true)]
    public class NSAPLoginFactory : ActivityBaseFactory<NSAPLogin>
    {
        public NSAPLoginFactory()
        { }
    }

    /// <summary>
    /// Like NApplicationCardFactory, it bypasses ActivityBaseFactory and calls the dedicated
    /// CreateSAPLogon service method, and it has no delegate constructor.
    /// </summary>
    [ActivityFiltering(ActivityFilterType.Web)]
    [Browsable(true)]
    public class NSAPLogonFactory : IActivityFactory<NSAPLogon>, IActivityTemplateFactory<NSAPLogon>
    {
        public NSAPLogon CreateActivity()
        {
            return ServiceResolver.Get<IActivityFactoryService>().CreateSAPLogon();
        }
        public NSAPLogon Create(DependencyObject target, IDataObject dataObject)
        {
            return CreateActivity();
        }
    }

    [ActivityFiltering(ActivityFilterType.Web)]
    [Browsable(true)]
    public class NSAPExpandALVTreeFactory : ActivityBaseFactory<NSAPExpandALVTree>
    {
        public NSAPExpandALVTreeFactory()
        { }
    }

    [ActivityFiltering(ActivityFilterType.Web)]
    [Browsable(true)]
    public class NSAPExpandTreeFactory : ActivityBaseFactory<NSAPExpandTree>
    {
        public NSAPExpandTreeFactory()
        { }
    }

    [ActivityFiltering(ActivityFilterType.Web)]
    [Browsable(true)]
    public class NSAPExpandALVHierarchicalTableFactory : ActivityBaseFactory<NSAPExpandALVHierarchicalTable>
    {
        public NSAPExpandALVHierarchicalTableFactory()
        { }
    }

    [ActivityFiltering(ActivityFilterType.Web)]
    [Browsable(true)]
    public class NSAPTableCellScopeFactory : ActivityBaseFactory<NSAPTableCellScope>
    {
        public NSAPTableCellScopeFactory()
        { }
    }

    [ActivityFiltering(ActivityFilterType.WebInBrowser)]
    public class NGetBrowserDataFactory : ActivityBaseFactory<NGetBrowserData>
    {
        public NGetBrowserDataFactory()
        { }
    }

    [ActivityFiltering(ActivityFilterType.WebInBrowser)]
    public class NSetBrowserDataFactory : ActivityBaseFactory<NSetBrowserData>
    {
        public NSetBrowserDataFactory()
        { }
    }

    [ActivityFiltering(ActivityFilterType.Web)]
    public class NDragAndDropFactory : ActivityBaseFactory<NDragAndDrop>
    {
        public NDragAndDropFactory()
        { }
    }

    [ActivityFiltering(ActivityFilterType.Web)]
    public class NForEachUiElementFactory : ActivityBaseFactory<NForEachUiElement>
    {
        public NForEachUiElementFactory()
        { }
    }

    /// <summary>
    /// Closes NNativeEventTrigger over Triggers.EmptyArgs; it and the keyboard and click trigger
    /// factories below are all tagged Build.
    /// </summary>
    [ActivityFiltering(ActivityFilterType.Build)]
    public class NNativeEventTriggerFactory : ActivityBaseFactory<NNativeEventTrigger<Triggers.EmptyArgs>>
    {
        public NNativeEventTriggerFactory()
        { }
    }

    [ActivityFiltering(ActivityFilterType.Build)]
    public class NKeyboardTriggerFactory : ActivityBaseFactory<NKeyboardTrigger>
    {
        public NKeyboardTriggerFactory()
        { }
    }

    [ActivityFiltering(ActivityFilterType.Build)]
    public class NClickTriggerFactory : ActivityBaseFactory<NClickTrigger>
    {
        public NClickTriggerFactory()
        { }
    }
}
