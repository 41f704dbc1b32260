/*
 * Maps each native event type to the trigger args class its JSON payload is deserialized into, and
 * sorts event types for the trigger machinery. The map is a private static dictionary read only
 * through GetArgumentsType; several events share one class when their payloads have the same
 * shape, such as the four desktop window events sharing HwndArgs and the eight web mouse events
 * sharing WebMouseEventArgs. Three predicates mark bursty events, the desktop hooks that allow
 * synchronous matching, and input events that may land on a child of the target. The five
 * collapsible types appear in neither other set, while both match-sync types also accept children.
 */
using System;
using System.Collections.Generic;
using UiPath.UIAutomationNext.Triggers;

namespace UiPath.UIAutomationNext.Activities.Triggers;

/// <summary>
/// Only static members, so the lookup and the predicates are called as extensions on any
/// NNativeEventType value, for example eventType.IsCollapsible().
/// </summary>
internal static class NativeEventTypeActivityExtensions
{
    /// <summary>
    /// Event type to args class. Indexer assignment in the initializer means a key written twice
    /// silently keeps the later class instead of throwing, unlike Add-style entries. Text events
    /// from the desktop, Java, web and UI Automation all share TextChangedArgs, so each of their
    /// payloads has to use the newText key; selection events from the desktop, Java and UI
    /// Automation share SelectionChangedArgs and its selectedData key. An event type left out of
    /// this table gets EmptyArgs from GetArgumentsType, so a new event type needs an entry here to
    /// get a class of its own.
    /// </summary>
    private static readonly Dictionary<NNativeEventType, Type> s_eventTypeToEventArgs = new()
    {
        [NNativeEventType.NKeyPress]               = typeof(KeyPressArgs),
        [NNativeEventType.NMouseClicked]           = typeof(MouseClickedArgs),

        [NNativeEventType.NWindowActivated]        = typeof(HwndArgs),
        [NNativeEventType.NWindowCreated]          = typeof(HwndArgs),
        [NNativeEventType.NWindowDestroyed]        = typeof(HwndArgs),
        [NNativeEventType.NWindowDeactivated]      = typeof(HwndArgs),

        [NNativeEventType.NControlTextChanged]     = typeof(TextChangedArgs),
        [NNativeEventType.NTextSelectionChanged]   = typeof(TextChangedArgs),

        [NNativeEventType.NStateChanged]           = typeof(StateChangedArgs),
        [NNativeEventType.NSelectionChanged]       = typeof(SelectionChangedArgs),
        [NNativeEventType.NLocationChanged]        = typeof(LocationChangedArgs),

        [NNativeEventType.NJavaTextValueChanged]   = typeof(TextChangedArgs),
        [NNativeEventType.NJavaKeyPressed]         = typeof(JavaKeyPressArgs),
        [NNativeEventType.NJavaMousePressed]       = typeof(JavaMouseActionArgs),
        [NNativeEventType.NJavaMouseReleased]      = typeof(JavaMouseActionArgs),
        [NNativeEventType.NJavaMouseClicked]       = typeof(JavaMouseActionArgs),
        [NNativeEventType.NJavaMouseMoved]         = typeof(JavaMouseMotionArgs),
        [NNativeEventType.NJavaMouseEntered]       = typeof(JavaMouseMotionArgs),
        [NNativeEventType.NJavaMouseExited]        = typeof(JavaMouseMotionArgs),
        [NNativeEventType.NJavaSelectionChanged]   = typeof(SelectionChangedArgs),
        [NNativeEventType.NJavaCellSelected]       = typeof(JavaCellSelectedArgs),
        [NNativeEventType.NJavaCellValueChanged]   = typeof(JavaCellValueChangedArgs),

        [NNativeEventType.NWebTextChanged]         = typeof(TextChangedArgs),
        [NNativeEventType.NWebTextSelectionChanged]= typeof(WebTextSelectionChangedArgs),
        [NNativeEventType.NWebKeyDown]             = typeof(WebKeyPressArgs),
        [NNativeEventType.NWebMouseDown]           = typeof(WebMouseEventArgs),
        [NNativeEventType.NWebMouseEnter]          = typeof(WebMouseEventArgs),
        [NNativeEventType.NWebMouseLeave]          = typeof(WebMouseEventArgs),
        [NNativeEventType.NWebMouseMove]           = typeof(WebMouseEventArgs),
        [NNativeEventType.NWebMouseOver]           = typeof(WebMouseEventArgs),
        [NNativeEventType.NWebMouseOut]            = typeof(WebMouseEventArgs),
        [NNativeEventType.NWebMouseUp]             = typeof(WebMouseEventArgs),
        [NNativeEventType.NWebMouseWheel]          = typeof(WebMouseEventArgs),

        [NNativeEventType.NBrowserDownloadChanged] = typeof(DownloadChangedArgs),
        [NNativeEventType.NTabActivated]           = typeof(TabActivatedArgs),
        [NNativeEventType.NTabCreated]             = typeof(TabCreatedArgs),
        [NNativeEventType.NTabRemoved]             = typeof(TabRemovedArgs),
        [NNativeEventType.NTabUpdated]             = typeof(TabUpdatedArgs),
        [NNativeEventType.NTabDialogOpening]       = typeof(TabDialogOpeningArgs),
        [NNativeEventType.NTabDialogClosed]        = typeof(TabDialogClosedArgs),
        [NNativeEventType.NTabNavigationStarted]   = typeof(TabNavigationStartedArgs),
        [NNativeEventType.NTabNavigationCompleted] = typeof(TabNavigationCompletedArgs),

        [NNativeEventType.NWebRequestBeforeRedirect]   = typeof(WebRequestBeforeRedirectArgs),
        [NNativeEventType.NWebRequestBeforeRequest]    = typeof(WebRequestBeforeRequestArgs),
        [NNativeEventType.NWebRequestBeforeSendHeaders]= typeof(WebRequestBeforeSendHeadersArgs),
        [NNativeEventType.NWebRequestCompleted]        = typeof(WebRequestCompletedArgs),
        [NNativeEventType.NWebRequestErrorOccurred]    = typeof(WebRequestErrorOccurredArgs),
        [NNativeEventType.NWebRequestHeadersReceived]  = typeof(WebRequestHeadersReceivedArgs),
        [NNativeEventType.NWebRequestResponseStarted]  = typeof(WebRequestResponseStartedArgs),
        [NNativeEventType.NWebRequestSendHeaders]      = typeof(WebRequestSendHeadersArgs),

        [NNativeEventType.NHtmlEventWindowActivated]   = typeof(HtmlWindowFocusChangedArgs),
        [NNativeEventType.NHtmlEventWindowMoved]       = typeof(HtmlWindowBoundsChangedArgs),
        [NNativeEventType.NHtmlEventWindowOpened]      = typeof(HtmlWindowCreatedArgs),
        [NNativeEventType.NHtmlEventWindowClosed]      = typeof(HtmlWindowRemovedArgs),

        [NNativeEventType.NSapDomValueChanged]         = typeof(SapWebPageMonitorArgs),

        [NNativeEventType.NUiAChanged]                 = typeof(TextChangedArgs),
        [NNativeEventType.NUiATextSelectionChanged]    = typeof(UiaTextSelectionChangedArgs),
        [NNativeEventType.NUiAToggled]                 = typeof(UiaToggledArgs),
        [NNativeEventType.NUiASelectionAdded]          = typeof(SelectionChangedArgs),
        [NNativeEventType.NUiASelectionChanged]        = typeof(SelectionChangedArgs),
    };

    /// <summary>
    /// Looks up the args class for an event type: NJavaMouseMoved yields JavaMouseMotionArgs and
    /// NWindowCreated yields HwndArgs, while a type with no entry yields EmptyArgs rather than
    /// throwing. Only a Type is returned, so the caller has to create or deserialize the instance
    /// itself.
    /// </summary>
    public static Type GetArgumentsType(this NNativeEventType eventType)
    {
        // TryGetValue avoids the KeyNotFoundException that the dictionary indexer would throw for
        // an unlisted event type.
        return s_eventTypeToEventArgs.TryGetValue(eventType, out var system) ? system : typeof(EmptyArgs);
    }

    /// <summary>
    /// Events that come in bursts while something moves, so that a run of them may be filtered
    /// down to fewer triggers.
    /// </summary>
    public static bool IsCollapsible(this NNativeEventType eventType) => eventType is
        NNativeEventType.NLocationChanged or NNativeEventType.NHtmlEventWindowMoved or
        NNativeEventType.NJavaMouseMoved or NNativeEventType.NWebMouseMove or NNativeEventType.NWebMouseWheel;

    /// <summary>
    /// The desktop's key and mouse hooks: their element can be matched while the input is held,
    /// before it reaches the application.
    /// </summary>
    public static bool IsMatchSyncSupported(this NNativeEventType eventType) => eventType is
        NNativeEventType.NKeyPress or NNativeEventType.NMouseClicked;

    /// <summary>
    /// Key and mouse button events, which a child of the target may receive in its stead.
    /// </summary>
    public static bool IsIncludeChildrenSupported(this NNativeEventType eventType) => eventType is
        NNativeEventType.NKeyPress or NNativeEventType.NMouseClicked or
        NNativeEventType.NJavaKeyPressed or NNativeEventType.NJavaMouseClicked or
        NNativeEventType.NJavaMousePressed or NNativeEventType.NJavaMouseReleased or
        NNativeEventType.NWebKeyDown or NNativeEventType.NWebMouseDown or NNativeEventType.NWebMouseUp;
}
