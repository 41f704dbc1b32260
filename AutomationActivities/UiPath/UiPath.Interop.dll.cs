/*
 * Declares a COM interface through which managed code drives a native UI automation element: it
 * finds nodes by selector, point, window or region, reads and sets attributes, sends mouse and
 * keyboard input, scrapes text and images, and reports window and process details. No member has a
 * managed body; each call passes through the runtime's COM interop layer, which converts strings
 * to BSTRs, objects to VARIANTs and arrays to SAFEARRAYs in both directions. The order of the
 * declarations fixes each method's vtable slot, so the inherited members come first and the
 * members added here come last.
 */
namespace UiPath
{
    using System;
    using System.Runtime;
    using System.Runtime.CompilerServices;
    using System.Runtime.InteropServices;
    
    
    /// <summary>
    /// FDispatchable makes the interface reachable through IDispatch, so late-bound callers use the
    /// DispId values below, and FNonExtensible states that its dispatch members are fixed. Together
    /// with ComImport and the Guid, this makes the runtime ask for this IID through QueryInterface
    /// when a COM object is cast to IUiElement2; the cast throws InvalidCastException if the object
    /// does not expose it. No InterfaceType attribute is given, so the default dual layout applies
    /// and the slots start after the IDispatch methods.
    /// </summary>
    [TypeLibType(TypeLibTypeFlags.FNonExtensible | TypeLibTypeFlags.FDispatchable)]
    [ComImport()]
    [Guid("18E0E0DC-C049-4D2A-81D5-DFEF3D8B73DA")]
    public interface IUiElement2 : IUiElement
    {
        
        /// <summary>
        /// The method is redeclared with new because COM interop does not carry a base interface's
        /// members into a derived interface's vtable. Every inherited member of IUiElement must be
        /// repeated here in the native order, or each later call lands in the wrong slot. Adding,
        /// removing or reordering any of these declarations shifts every slot after it.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        [return: MarshalAs(UnmanagedType.Interface)]
        new UiNode FromSelector([In()] [MarshalAs(UnmanagedType.BStr)] string bstrSelector);
        
        /// <summary>
        /// The coordinates are 32-bit integers passed by value. FromScreenPoint2 further down takes
        /// the same pair plus an array of windows to skip.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        [return: MarshalAs(UnmanagedType.Interface)]
        new UiNode FromScreenPoint([In()] int x, [In()] int y);
        
        [MethodImpl(MethodImplOptions.InternalCall)]
        [return: MarshalAs(UnmanagedType.Interface)]
        new UiNode FromWindow([In()] [MarshalAs(UnmanagedType.Interface)] IUiWindow pWnd);
        
        [MethodImpl(MethodImplOptions.InternalCall)]
        [return: MarshalAs(UnmanagedType.Interface)]
        new UiNode FromDesktop();
        
        /// <summary>
        /// No member sets PreserveSig, so a failing HRESULT from the native side is thrown as an
        /// exception, usually COMException, and is not returned as a value.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        [return: MarshalAs(UnmanagedType.Interface)]
        new UiSearchResult FindAll([In()] UiFindScope scope, [In()] [MarshalAs(UnmanagedType.BStr)] string bstrSelector);
        
        [MethodImpl(MethodImplOptions.InternalCall)]
        [return: MarshalAs(UnmanagedType.Interface)]
        new UiSearchResult FindFirst([In()] UiFindScope scope, [In()] [MarshalAs(UnmanagedType.BStr)] string bstrSelector);
        
        [MethodImpl(MethodImplOptions.InternalCall)]
        [return: MarshalAs(UnmanagedType.Interface)]
        new UiNode TopParent();
        
        [MethodImpl(MethodImplOptions.InternalCall)]
        [return: MarshalAs(UnmanagedType.Interface)]
        new UiNode Parent();
        
        [MethodImpl(MethodImplOptions.InternalCall)]
        [return: MarshalAs(UnmanagedType.Interface)]
        new UiNode Next();
        
        [MethodImpl(MethodImplOptions.InternalCall)]
        [return: MarshalAs(UnmanagedType.Interface)]
        new UiNode Previous();
        
        /// <summary>
        /// Marshaling as Struct sends the result across as a VARIANT. It arrives as a boxed managed
        /// value whose type follows the variant type, for example string for VT_BSTR or int for
        /// VT_I4, so callers must check or convert it.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        [return: MarshalAs(UnmanagedType.Struct)]
        new object Get([In()] [MarshalAs(UnmanagedType.BStr)] string bstrAttr);
        
        /// <summary>
        /// vValue is packed into a VARIANT according to its managed type. A boxed int and a string
        /// holding the same digits therefore reach the native side as different variant types.
        /// WaitAttribute's value below behaves the same way.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        [return: MarshalAs(UnmanagedType.Interface)]
        new UiNode Set([In()] [MarshalAs(UnmanagedType.BStr)] string bstrAttr, [In()] [MarshalAs(UnmanagedType.Struct)] object vValue);
        
        [MethodImpl(MethodImplOptions.InternalCall)]
        [return: MarshalAs(UnmanagedType.Interface)]
        new UiNode WaitAttribute([In()] [MarshalAs(UnmanagedType.BStr)] string bstrAttr, [In()] [MarshalAs(UnmanagedType.Struct)] object vValue);
        
        /// <summary>
        /// A bool with no MarshalAs on a COM interface is marshaled as VARIANT_BOOL, where true is
        /// -1 and false is 0. This holds for every bool parameter and return in this interface.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        new bool IsValid();
        
        [MethodImpl(MethodImplOptions.InternalCall)]
        [return: MarshalAs(UnmanagedType.BStr)]
        new string GetSelector([In()] bool refreshSel);
        
        [MethodImpl(MethodImplOptions.InternalCall)]
        new bool HasAttribute([In()] [MarshalAs(UnmanagedType.BStr)] string bstrAttr);
        
        /// <summary>
        /// The property has only a getter, so it is read-only here. Its SAFEARRAY of BSTRs becomes
        /// a new managed string array on each read, so changes to that array do not reach the
        /// native element.
        /// </summary>
        [DispId(17)]
        new string[] attributes
        {
            [MethodImpl(MethodImplOptions.InternalCall)]
            [return: MarshalAs(UnmanagedType.SafeArray, SafeArraySubType=VarEnum.VT_BSTR)]
            get;
        }
        
        /// <summary>
        /// The eight arguments must match the native signature in type and order. Each enum crosses
        /// as its underlying integer, so a value that no member of the enum names is still passed
        /// through unchanged.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        [return: MarshalAs(UnmanagedType.Interface)]
        new UiNode Click([In()] int dx, [In()] int dy, [In()] UiClickType clickType, [In()] UiMouseButton mouseBtn, [In()] UiInputMethod inputMethod, [In()] UiCursorMotionType cursorMotionType, [In()] int cursorMotionDurationMs, [In()] UiKeyModifier keyModifier);
        
        [MethodImpl(MethodImplOptions.InternalCall)]
        [return: MarshalAs(UnmanagedType.Interface)]
        new UiNode Hover([In()] int dx, [In()] int dy, [In()] UiInputMethod inputMethod, [In()] int time, [In()] UiCursorMotionType cursorMotionType, [In()] int cursorMotionDurationMs);
        
        /// <summary>
        /// useDeadChars defaults to true. Like every default in this interface, it is a constant
        /// the C# compiler writes into each calling assembly, so a change here reaches callers only
        /// after they are rebuilt.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        [return: MarshalAs(UnmanagedType.Interface)]
        new UiNode WriteText([In()] [MarshalAs(UnmanagedType.BStr)] string text, [In()] UiInputMethod inputMethod, [In()] bool useDeadChars = true);
        
        [MethodImpl(MethodImplOptions.InternalCall)]
        new bool IsEqual([In()] [MarshalAs(UnmanagedType.Interface)] UiNode pNode);
        
        [MethodImpl(MethodImplOptions.InternalCall)]
        [return: MarshalAs(UnmanagedType.Interface)]
        new UiNode Reset();
        
        /// <summary>
        /// When both arguments are omitted, dwColor is 55295 and highlightMode is
        /// UI_HIGHLIGHT_NODE_AND_CLIPPING. The color is an unsigned 32-bit value passed by value.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        [return: MarshalAs(UnmanagedType.Interface)]
        new UiNode StartHighlight([In()] uint dwColor = 55295, [In()] UiHighlightMode highlightMode = UiHighlightMode.UI_HIGHLIGHT_NODE_AND_CLIPPING);
        
        [MethodImpl(MethodImplOptions.InternalCall)]
        [return: MarshalAs(UnmanagedType.Interface)]
        new UiNode StopHighlight();
        
        [MethodImpl(MethodImplOptions.InternalCall)]
        [return: MarshalAs(UnmanagedType.Interface)]
        new UiNode WaitForReady([In()] UiWaitForReadyLevels waitLevel);
        
        [MethodImpl(MethodImplOptions.InternalCall)]
        [return: MarshalAs(UnmanagedType.Interface)]
        new IUiBrowser GetBrowser();
        
        /// <summary>
        /// The getter and setter share DispId 39, and the value is stored in the native object, not
        /// in managed code. Every managed reference to that same COM object therefore sees the same
        /// value.
        /// </summary>
        [DispId(39)]
        new int timeout
        {
            [MethodImpl(MethodImplOptions.InternalCall)]
            get;
            [MethodImpl(MethodImplOptions.InternalCall)]
            [param: In()]
            set;
        }
        
        [MethodImpl(MethodImplOptions.InternalCall)]
        [return: MarshalAs(UnmanagedType.Interface)]
        new IUiWindow GetTopLevelWindow();
        
        [MethodImpl(MethodImplOptions.InternalCall)]
        [return: MarshalAs(UnmanagedType.Interface)]
        new UiScrapeResult Scrape([In()] [MarshalAs(UnmanagedType.Interface)] UiScrapeOptions pOptions);
        
        [MethodImpl(MethodImplOptions.InternalCall)]
        [return: MarshalAs(UnmanagedType.Interface)]
        new UiRegion FindString([In()] [MarshalAs(UnmanagedType.BStr)] string bstrText, [In()] int nOccurence, [In()] [MarshalAs(UnmanagedType.Interface)] UiScrapeOptions pOptions);
        
        [MethodImpl(MethodImplOptions.InternalCall)]
        new bool MatchSelector([In()] [MarshalAs(UnmanagedType.BStr)] string bstrSelector, [In()] bool matchChildren);
        
        [MethodImpl(MethodImplOptions.InternalCall)]
        [return: MarshalAs(UnmanagedType.Interface)]
        new UiNode DragAndDrop([In()] int x, [In()] int y, [In()] [MarshalAs(UnmanagedType.Interface)] UiNode pTargetNode, [In()] int targetX, [In()] int targetY);
        
        [MethodImpl(MethodImplOptions.InternalCall)]
        [return: MarshalAs(UnmanagedType.Interface)]
        new UiNode GetFocus();
        
        [MethodImpl(MethodImplOptions.InternalCall)]
        [return: MarshalAs(UnmanagedType.Interface)]
        new UiNode SetFocus();
        
        [MethodImpl(MethodImplOptions.InternalCall)]
        new void WaitDisappear();
        
        /// <summary>
        /// autoRefresh, waitForReadyLevel and the other read-write properties follow the same
        /// pattern: the native object holds the value, and each get or set is a separate interop
        /// call.
        /// </summary>
        [DispId(26)]
        new bool autoRefresh
        {
            [MethodImpl(MethodImplOptions.InternalCall)]
            get;
            [MethodImpl(MethodImplOptions.InternalCall)]
            [param: In()]
            set;
        }
        
        [DispId(35)]
        new UiWaitForReadyLevels waitForReadyLevel
        {
            [MethodImpl(MethodImplOptions.InternalCall)]
            get;
            [MethodImpl(MethodImplOptions.InternalCall)]
            [param: In()]
            set;
        }
        
        /// <summary>
        /// The setter hands the native side the COM interface behind the UiRegion object it
        /// receives. The getter returns a region wrapped for managed use.
        /// </summary>
        [DispId(20)]
        new UiRegion clippingRegion
        {
            [MethodImpl(MethodImplOptions.InternalCall)]
            [return: MarshalAs(UnmanagedType.Interface)]
            get;
            [MethodImpl(MethodImplOptions.InternalCall)]
            [param: In()]
            [param: MarshalAs(UnmanagedType.Interface)]
            set;
        }
        
        [MethodImpl(MethodImplOptions.InternalCall)]
        [return: MarshalAs(UnmanagedType.Interface)]
        new UiNode WaitImage([In()] [MarshalAs(UnmanagedType.Interface)] UiImage pImage, [In()] double dAccuracy, [In()] bool bAppear);
        
        [MethodImpl(MethodImplOptions.InternalCall)]
        [return: MarshalAs(UnmanagedType.Interface)]
        new UiNode FromScreenRegion([In()] [MarshalAs(UnmanagedType.Interface)] UiRegion pVal);
        
        /// <summary>
        /// FHidden hides FindImage in the type library. It does not change how the method is called
        /// or which slot it occupies, so the declaration must stay where it is.
        /// </summary>
        [TypeLibFunc(TypeLibFuncFlags.FHidden)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        [return: MarshalAs(UnmanagedType.Interface)]
        new UiRegion FindImage([In()] [MarshalAs(UnmanagedType.Interface)] UiImage pImage, [In()] double dAccuracy);
        
        [MethodImpl(MethodImplOptions.InternalCall)]
        [return: MarshalAs(UnmanagedType.Interface)]
        new UiImage Screenshot();
        
        [MethodImpl(MethodImplOptions.InternalCall)]
        new void ShowCaret();
        
        [MethodImpl(MethodImplOptions.InternalCall)]
        new void HideCaret();
        
        [MethodImpl(MethodImplOptions.InternalCall)]
        [return: MarshalAs(UnmanagedType.Interface)]
        new UiRegion GetCaretPos();
        
        /// <summary>
        /// Child returns its node through a ref parameter, not a return value. The caller passes a
        /// variable, which may be null, and reads the result from it afterwards. Because the
        /// parameter is ref, whatever the variable held before the call is also marshaled in.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        new void Child([MarshalAs(UnmanagedType.BStr)] string bstrSelector, [MarshalAs(UnmanagedType.Interface)] ref UiNode ppResult);
        
        [MethodImpl(MethodImplOptions.InternalCall)]
        [return: MarshalAs(UnmanagedType.Interface)]
        new UiNode ExpandClippingRegion(UiDirection direction);
        
        [MethodImpl(MethodImplOptions.InternalCall)]
        [return: MarshalAs(UnmanagedType.Interface)]
        new UiNode Clone();
        
        [MethodImpl(MethodImplOptions.InternalCall)]
        [return: MarshalAs(UnmanagedType.Interface)]
        new UiNode BringIntoView();
        
        [DispId(61)]
        new bool autoActivate
        {
            [MethodImpl(MethodImplOptions.InternalCall)]
            get;
            [MethodImpl(MethodImplOptions.InternalCall)]
            [param: In()]
            set;
        }
        
        [DispId(62)]
        new bool nonBlockingInput
        {
            [MethodImpl(MethodImplOptions.InternalCall)]
            get;
            [MethodImpl(MethodImplOptions.InternalCall)]
            [param: In()]
            set;
        }
        
        /// <summary>
        /// visibility and cachedRegion have only getters, so managed code cannot assign them
        /// through this interface.
        /// </summary>
        [DispId(63)]
        new UiVisibilityLevel visibility
        {
            [MethodImpl(MethodImplOptions.InternalCall)]
            get;
        }
        
        [MethodImpl(MethodImplOptions.InternalCall)]
        [return: MarshalAs(UnmanagedType.BStr)]
        new string InjectAndRunJS([In()] [MarshalAs(UnmanagedType.BStr)] string bstrCode, [In()] [MarshalAs(UnmanagedType.BStr)] string bstrInputText);
        
        [MethodImpl(MethodImplOptions.InternalCall)]
        [return: MarshalAs(UnmanagedType.Interface)]
        new UiDataScrapingResult ExtractData([In()] [MarshalAs(UnmanagedType.BStr)] string bstrInputXml);
        
        [MethodImpl(MethodImplOptions.InternalCall)]
        [return: MarshalAs(UnmanagedType.BStr)]
        new string GetRelativeSelector([In()] [MarshalAs(UnmanagedType.Interface)] UiNode pNode);
        
        [DispId(67)]
        new int delayBetweenKeys
        {
            [MethodImpl(MethodImplOptions.InternalCall)]
            get;
            [MethodImpl(MethodImplOptions.InternalCall)]
            [param: In()]
            set;
        }
        
        [MethodImpl(MethodImplOptions.InternalCall)]
        [return: MarshalAs(UnmanagedType.Interface)]
        new UiNode FromRelativePoint([In()] int x, [In()] int y, [In()] UiRelativeTo relTo);
        
        [DispId(69)]
        new bool instanceAffinity
        {
            [MethodImpl(MethodImplOptions.InternalCall)]
            get;
            [MethodImpl(MethodImplOptions.InternalCall)]
            [param: In()]
            set;
        }
        
        [DispId(70)]
        new UiSelectorStrategy strategy
        {
            [MethodImpl(MethodImplOptions.InternalCall)]
            get;
            [MethodImpl(MethodImplOptions.InternalCall)]
            [param: In()]
            set;
        }
        
        [MethodImpl(MethodImplOptions.InternalCall)]
        [return: MarshalAs(UnmanagedType.Interface)]
        new UiNode FromFocus();
        
        [MethodImpl(MethodImplOptions.InternalCall)]
        new void StopCurrentOperation();
        
        [DispId(73)]
        new UiSelectorOptions options
        {
            [MethodImpl(MethodImplOptions.InternalCall)]
            get;
            [MethodImpl(MethodImplOptions.InternalCall)]
            [param: In()]
            set;
        }
        
        [DispId(74)]
        new UiRegion cachedRegion
        {
            [MethodImpl(MethodImplOptions.InternalCall)]
            [return: MarshalAs(UnmanagedType.Interface)]
            get;
        }
        
        /// <summary>
        /// Percentage is 0 when omitted. Named arguments must use its capitalized spelling.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        [return: MarshalAs(UnmanagedType.Interface)]
        new UiNode Scroll([In()] UiInputMethod inputMethod, [In()] UiScrollType scrollType, [In()] UiDirection direction, [In()] int Percentage = 0);
        
        [MethodImpl(MethodImplOptions.InternalCall)]
        [return: MarshalAs(UnmanagedType.Interface)]
        new UiNode MouseWheel([In()] int dx, [In()] int dy, [In()] UiInputMethod inputMethod, [In()] UiDirection direction, [In()] int distance, [In()] UiCursorMotionType cursorMotionType, [In()] int cursorMotionDurationMs);
        
        /// <summary>
        /// skipWnds crosses as a SAFEARRAY of 32-bit integers. A null array is passed as a null
        /// SAFEARRAY pointer, and an empty array as a SAFEARRAY with no elements.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        [return: MarshalAs(UnmanagedType.Interface)]
        new UiNode FromScreenPoint2([In()] int x, [In()] int y, [In()] [MarshalAs(UnmanagedType.SafeArray, SafeArraySubType=VarEnum.VT_I4)] int[] skipWnds);
        
        [DispId(78)]
        new bool alterIfDisabled
        {
            [MethodImpl(MethodImplOptions.InternalCall)]
            get;
            [MethodImpl(MethodImplOptions.InternalCall)]
            [param: In()]
            set;
        }
        
        [MethodImpl(MethodImplOptions.InternalCall)]
        [return: MarshalAs(UnmanagedType.Interface)]
        new UiSearchResult FindSimilarElements([In()] UiFindScope scope, [In()] [MarshalAs(UnmanagedType.BStr)] string nodeID, [In()] double minMatchRatio, [In()] int maxResults);
        
        /// <summary>
        /// args is packed element by element into a SAFEARRAY of VARIANTs. Each object must have a
        /// type the marshaler can turn into a VARIANT, or the call throws before reaching native
        /// code. ComAliasName only records the type-library alias of the method parameter and does
        /// not change how it is passed.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        [return: MarshalAs(UnmanagedType.Struct)]
        new object InvokeActiveX([In()] [MarshalAs(UnmanagedType.BStr)] string methodName, [ComAliasName("UiPath.ActiveXInvokeMethod")] ActiveXInvokeMethod method, [In()] [MarshalAs(UnmanagedType.SafeArray, SafeArraySubType=VarEnum.VT_VARIANT)] object[] args);
        
        [MethodImpl(MethodImplOptions.InternalCall)]
        new UiVisibilityLevel GetXRayVisibility([In()] [MarshalAs(UnmanagedType.SafeArray, SafeArraySubType=VarEnum.VT_I4)] int[] coverWindows);
        
        [MethodImpl(MethodImplOptions.InternalCall)]
        [return: MarshalAs(UnmanagedType.Interface)]
        new UiRegion IsBrowserBlockedByADialog();
        
        [MethodImpl(MethodImplOptions.InternalCall)]
        new bool IsElevated();
        
        [MethodImpl(MethodImplOptions.InternalCall)]
        [return: MarshalAs(UnmanagedType.SafeArray, SafeArraySubType=VarEnum.VT_BSTR)]
        new string[] GetSelectorAttributeNames();
        
        [MethodImpl(MethodImplOptions.InternalCall)]
        [return: MarshalAs(UnmanagedType.SafeArray, SafeArraySubType=VarEnum.VT_VARIANT)]
        new object[] GetAttributeForNodes([In()] [MarshalAs(UnmanagedType.SafeArray, SafeArraySubType=VarEnum.VT_VARIANT)] object[] inputNodes, [In()] [MarshalAs(UnmanagedType.BStr)] string attributeName);
        
        [MethodImpl(MethodImplOptions.InternalCall)]
        [return: MarshalAs(UnmanagedType.SafeArray, SafeArraySubType=VarEnum.VT_VARIANT)]
        new object[] ScrapeMultipleNodes([In()] [MarshalAs(UnmanagedType.SafeArray, SafeArraySubType=VarEnum.VT_VARIANT)] object[] inputNodes, [In()] [MarshalAs(UnmanagedType.Interface)] UiScrapeOptions scrapeOptions);
        
        [MethodImpl(MethodImplOptions.InternalCall)]
        [return: MarshalAs(UnmanagedType.Interface)]
        new UiDataScrapingMetadata ExtractMetadata([In()] [MarshalAs(UnmanagedType.SafeArray, SafeArraySubType=VarEnum.VT_VARIANT)] object[] uiColumnDescriptors);
        
        [MethodImpl(MethodImplOptions.InternalCall)]
        new bool IsSamplePartOfANewColumn([In()] [MarshalAs(UnmanagedType.Interface)] UiNode sampleNode, [In()] [MarshalAs(UnmanagedType.Interface)] UiDataScrapingColumnDescriptor uiColumnDescriptor);
        
        [MethodImpl(MethodImplOptions.InternalCall)]
        new double MatchTopTags([In()] [MarshalAs(UnmanagedType.BStr)] string bstrSelector);
        
        /// <summary>
        /// Four BSTRs and a VARIANT array go in, and a single VARIANT comes back, so the result
        /// needs the same type checks as the one from Get.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        [return: MarshalAs(UnmanagedType.Struct)]
        new object InjectAndRunDotNet([In()] [MarshalAs(UnmanagedType.BStr)] string assemblyPath, [In()] [MarshalAs(UnmanagedType.BStr)] string runtimeVersion, [In()] [MarshalAs(UnmanagedType.BStr)] string typeName, [In()] [MarshalAs(UnmanagedType.BStr)] string methodName, [In()] [MarshalAs(UnmanagedType.SafeArray, SafeArraySubType=VarEnum.VT_VARIANT)] object[] args);
        
        [MethodImpl(MethodImplOptions.InternalCall)]
        new void SimulateEvent([In()] UiSimulateEventType eventType, [In()] [MarshalAs(UnmanagedType.BStr)] string eventName, [In()] [MarshalAs(UnmanagedType.SafeArray, SafeArraySubType=VarEnum.VT_BSTR)] string[] argNames, [In()] [MarshalAs(UnmanagedType.SafeArray, SafeArraySubType=VarEnum.VT_BSTR)] string[] argValues);
        
        /// <summary>
        /// Both results come back through out parameters. Nothing flows into the native call
        /// through them, and the caller can read them only when the call returns without throwing.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        new void GetApplicationWindows([In()] [MarshalAs(UnmanagedType.Interface)] UiApplicationWindowsFilter filter, [Out()] [MarshalAs(UnmanagedType.SafeArray, SafeArraySubType=VarEnum.VT_VARIANT)] out object[] appWindows, [Out()] [MarshalAs(UnmanagedType.Interface)] out UiNode modalWindow);
        
        [MethodImpl(MethodImplOptions.InternalCall)]
        [return: MarshalAs(UnmanagedType.Interface)]
        new UiNode FindParentTable();
        
        /// <summary>
        /// Both inputs cross as SAFEARRAYs, one of BSTRs and one of doubles, and the result is a
        /// new managed double array. Nothing in this declaration checks that the two inputs have
        /// equal lengths.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        [return: MarshalAs(UnmanagedType.SafeArray, SafeArraySubType=VarEnum.VT_R8)]
        new double[] MatchSelectors([In()] [MarshalAs(UnmanagedType.SafeArray, SafeArraySubType=VarEnum.VT_BSTR)] string[] selectors, [In()] [MarshalAs(UnmanagedType.SafeArray, SafeArraySubType=VarEnum.VT_R8)] double[] minMatchRatios);
        
        /// <summary>
        /// Requests and results cross as SAFEARRAYs of IDispatch pointers. Each request must be
        /// passable as IDispatch, and each returned element is wrapped as a UiSearchResult.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        [return: MarshalAs(UnmanagedType.SafeArray, SafeArraySubType=VarEnum.VT_DISPATCH)]
        new UiSearchResult[] Search([In()] [MarshalAs(UnmanagedType.SafeArray, SafeArraySubType=VarEnum.VT_DISPATCH)] UiSearchRequest[] requests);
        
        [MethodImpl(MethodImplOptions.InternalCall)]
        [return: MarshalAs(UnmanagedType.Interface)]
        new UiScrapeOptions GetRecommendedScrapeOptions([In()] [MarshalAs(UnmanagedType.Interface)] UiScrapeOptions userOptions);
        
        [MethodImpl(MethodImplOptions.InternalCall)]
        new UiRemoteExtension GetRemoteExtensionType();
        
        [DispId(98)]
        new bool showDetailedErrorMsg
        {
            [MethodImpl(MethodImplOptions.InternalCall)]
            get;
            [MethodImpl(MethodImplOptions.InternalCall)]
            [param: In()]
            set;
        }
        
        [MethodImpl(MethodImplOptions.InternalCall)]
        [return: MarshalAs(UnmanagedType.BStr)]
        new string TaskMiningInfoFromPoint([In()] int screenX, [In()] int screenY);
        
        [MethodImpl(MethodImplOptions.InternalCall)]
        [return: MarshalAs(UnmanagedType.BStr)]
        new string TaskMiningInfoFromFocus();
        
        [MethodImpl(MethodImplOptions.InternalCall)]
        [return: MarshalAs(UnmanagedType.Interface)]
        new UiNode SendSapVKey([In()] int vKey);
        
        [MethodImpl(MethodImplOptions.InternalCall)]
        [return: MarshalAs(UnmanagedType.BStr)]
        new string GetNodePath([In()] [MarshalAs(UnmanagedType.Interface)] UiNode pNode);
        
        [MethodImpl(MethodImplOptions.InternalCall)]
        [return: MarshalAs(UnmanagedType.Interface)]
        new UiNode FromScreenRegion2([In()] [MarshalAs(UnmanagedType.Interface)] UiRegion pVal, [In()] [MarshalAs(UnmanagedType.SafeArray, SafeArraySubType=VarEnum.VT_I4)] int[] skipWnds);
        
        /// <summary>
        /// From here on, members have no new modifier: they are the ones IUiElement2 adds, so their
        /// slots follow all inherited ones. Any further member must go after GetDescendants_UiEx so
        /// existing slots stay where they are. The window handle is returned as a 32-bit int.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        int GetHwnd();
        
        /// <summary>
        /// The returned BSTR is converted to a managed string and freed by the marshaler, and a
        /// null BSTR arrives as null. GetFriendlyName below works the same way.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        [return: MarshalAs(UnmanagedType.BStr)]
        string GetProcessName();
        
        [MethodImpl(MethodImplOptions.InternalCall)]
        int GetProcessID();
        
        /// <summary>
        /// The enum's underlying integer crosses unchanged, so a value the managed enum does not
        /// name still arrives.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        UiTechnology GetTechnology();
        
        [MethodImpl(MethodImplOptions.InternalCall)]
        [return: MarshalAs(UnmanagedType.BStr)]
        string GetFriendlyName();
        
        /// <summary>
        /// Names come back as a BSTR array and values as a VARIANT array, each converted into its
        /// own managed array. Nothing here ties their lengths together.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        void GetAllAttributes([MarshalAs(UnmanagedType.SafeArray, SafeArraySubType=VarEnum.VT_BSTR)] out string[] pNames, [MarshalAs(UnmanagedType.SafeArray, SafeArraySubType=VarEnum.VT_VARIANT)] out object[] pValues);
        
        /// <summary>
        /// The out keyword alone makes both parameters output-only for the marshaler: a JSON-named
        /// string and a VARIANT array come back, and nothing is sent in.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        void GetAncestryInfo([MarshalAs(UnmanagedType.BStr)] out string out_pbstrJsonHierarchy, [MarshalAs(UnmanagedType.SafeArray, SafeArraySubType=VarEnum.VT_VARIANT)] out object[] out_psarNodeInfos);
        
        /// <summary>
        /// nMaxDepthLevel goes in by value. An int array and a VARIANT array come back through out
        /// parameters, following the same pattern as GetAllAttributes.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        void GetDescendants([In()] int nMaxDepthLevel, [MarshalAs(UnmanagedType.SafeArray, SafeArraySubType=VarEnum.VT_I4)] out int[] out_psarParentIndices, [MarshalAs(UnmanagedType.SafeArray, SafeArraySubType=VarEnum.VT_VARIANT)] out object[] out_psarNodeInfos);
        
        /// <summary>
        /// The _UiEx members repeat the parameter lists of GetAncestryInfo and GetDescendants but
        /// occupy their own slots. They are separate native entry points, so the pairs must not be
        /// merged or reordered.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        void GetAncestryInfo_UiEx([MarshalAs(UnmanagedType.BStr)] out string out_pbstrJsonHierarchy, [MarshalAs(UnmanagedType.SafeArray, SafeArraySubType=VarEnum.VT_VARIANT)] out object[] out_psarNodeInfos);
        
        [MethodImpl(MethodImplOptions.InternalCall)]
        void GetDescendants_UiEx([In()] int nMaxDepthLevel, [MarshalAs(UnmanagedType.SafeArray, SafeArraySubType=VarEnum.VT_I4)] out int[] out_psarParentIndices, [MarshalAs(UnmanagedType.SafeArray, SafeArraySubType=VarEnum.VT_VARIANT)] out object[] out_psarNodeInfos);
    }
}
