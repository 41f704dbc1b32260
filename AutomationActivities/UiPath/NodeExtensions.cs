/*
 * Gives UiNode Task-returning counterparts for its synchronous operations, so callers can await
 * element search, input, scraping, item selection, JavaScript and dialog-scope calls. Every
 * wrapper makes the blocking driver call on the caller's thread and wraps the value in an
 * already-completed Task through FromResult, so nothing runs in the background. Most wrappers only
 * forward arguments. The split-selector and ancestry wrappers also gather out parameters into a
 * single result object, and the ancestry ones use the private UiAncestryInfoResultData for this.
 */
namespace UiPath;

using global::UiPath.Driver.Shared;

public static class NodeExtensions
{
    public static Task<IUiBrowser> GetBrowserAsync(this UiNode @this) => FromResult(@this.GetBrowser());
    public static Task<UiNode> FromSelectorAsync(this UiNode @this, string selector) => FromResult(@this.FromSelector(selector));
    public static Task<UiSearchResult> FindFirstAsync(this UiNode @this, UiFindScope scope, string selector) => FromResult(@this.FindFirst(scope, selector));
    public static Task<UiSearchResult> FindAllAsync(this UiNode @this, UiFindScope scope, string selector) => FromResult(@this.FindAll(scope, selector));
    public static Task<UiSearchResult> FindSimilarElementsAsync(this UiNode @this, UiFindScope scope, string selector, double minMatchRatio, int maxResults) => FromResult(@this.FindSimilarElements(scope, selector, minMatchRatio, maxResults));
    public static Task<UiSearchResult[]> SearchAsync(this UiNode @this, UiSearchRequest[] uiRequests) => FromResult(@this.Search(uiRequests));
    public static Task<UiNode> FromRelativePointAsync(this UiNode @this, int x, int y, UiRelativeTo relativeTo, UiElementPurpose elementPurpose) => FromResult(@this.FromRelativePoint(x, y, relativeTo, elementPurpose));
    public static Task<object> GetAsync(this UiNode @this, string attribute) => FromResult(@this.Get(attribute));
    public static Task<UiNode> SetAsync(this UiNode @this, string attribute, object value) => FromResult(@this.Set(attribute, value));
    public static Task<object[]> GetAttributeForNodesAsync(this UiNode @this, UiNode[] uiNodes, string attributeName) => FromResult(@this.GetAttributeForNodes(uiNodes, attributeName));
    public static Task<string> GetSelectorAsync(this UiNode @this, bool refresh) => FromResult(@this.GetSelector(refresh));
    public static Task<string> GetRelativeSelectorAsync(this UiNode @this, UiNode relativeAncestor) => FromResult(@this.GetRelativeSelector(relativeAncestor));
    public static Task<UiNode> ParentAsync(this UiNode @this) => FromResult(@this.Parent());
    public static Task<UiNode> TopParentAsync(this UiNode @this) => FromResult(@this.TopParent());
    public static Task<UiNode> FrameParentAsync(this UiNode @this) => FromResult(@this.FrameParent());
    /// <summary>
    /// useDeadChars defaults to true, so omitting it passes true to WriteText; text and inputMethod
    /// are forwarded unchanged.
    /// </summary>
    public static Task<UiNode> WriteTextAsync(this UiNode @this, string text, UiInputMethod inputMethod, bool useDeadChars = true) => FromResult(@this.WriteText(text, inputMethod, useDeadChars));
    public static Task<UiNode> ClickAsync(this UiNode @this, UiClickProperties clickProperties) => FromResult(@this.Click(clickProperties));
    public static Task<UiNode> HoverAsync(this UiNode @this, int dx, int dy, UiInputMethod inputMethod, int timeMs, UiCursorMotionType cursorMotionType, int cursorMotionDurationMs) => FromResult(@this.Hover(dx, dy, inputMethod, timeMs, cursorMotionType, cursorMotionDurationMs));
    public static Task<bool> IsValidAsync(this UiNode @this) => FromResult(@this.IsValid());
    public static Task<bool> IsEqualAsync(this UiNode @this, UiNode other) => FromResult(@this.IsEqual(other));
    /// <summary>
    /// percentage defaults to 0 when omitted and is forwarded as is, together with the input
    /// method, scroll type and direction.
    /// </summary>
    public static Task<UiNode> ScrollAsync(this UiNode @this, UiInputMethod inputMethod, UiScrollType scrollType, UiDirection direction, int percentage = 0) => FromResult(@this.Scroll(inputMethod, scrollType, direction, percentage));
    public static Task<UiNode> SetFocusAsync(this UiNode @this) => FromResult(@this.SetFocus());
    /// <summary>
    /// Unlike its neighbours, this reads the visibility member instead of calling a method. The
    /// value is taken once, when GetVisibilityAsync is called, and later changes to the node are
    /// not reflected in the returned Task.
    /// </summary>
    public static Task<UiVisibilityLevel> GetVisibilityAsync(this UiNode @this) => FromResult(@this.visibility);
    public static Task<UiNode> BringIntoViewAsync(this UiNode @this) => FromResult(@this.BringIntoView());
    public static Task<UiScrapeResult> ScrapeAsync(this UiNode @this, UiScrapeOptions uiScrapeOptions) => FromResult(@this.Scrape(uiScrapeOptions));
    public static Task<UiScrapeResult[]> ScrapeMultipleNodesAsync(this UiNode @this, UiNode[] uiNodes, UiScrapeOptions uiScrapeOptions) => FromResult(@this.ScrapeMultipleNodes(uiNodes, uiScrapeOptions));
    public static Task<UiDataScrapingResult> ExtractDataAsync(this UiNode @this, string metadata) => FromResult(@this.ExtractData(metadata));
    public static Task<UiDataScrapingMetadata> ExtractMetadataAsync(this UiNode @this, UiDataScrapingColumnDescriptor[] uiColumnDescriptors) => FromResult(@this.ExtractMetadata(uiColumnDescriptors));
    public static Task<bool> IsSamplePartOfANewColumnAsync(this UiNode @this, UiNode sampleNode, UiDataScrapingColumnDescriptor uiColumnDescriptor) => FromResult(@this.IsSamplePartOfANewColumn(sampleNode, uiColumnDescriptor));
    /// <summary>
    /// When world is omitted, UiInjectJsExecutionWorld.ExtensionWorld is passed. The string from
    /// InjectAndRunJS is returned unchanged.
    /// </summary>
    public static Task<string> InjectAndRunJSAsync(this UiNode @this, string jsCode, string inputParameter, UiInjectJsExecutionWorld world = UiInjectJsExecutionWorld.ExtensionWorld) => FromResult(@this.InjectAndRunJS(jsCode, inputParameter, world));
    public static Task<string> RunJSAsync(this UiNode @this, string scriptName, string inputArgs) => FromResult(@this.RunJS(scriptName, inputArgs));
    public static Task<UiNode> WaitForReadyAsync(this UiNode @this, UiWaitForReadyLevels waitLevel) => FromResult(@this.WaitForReady(waitLevel));
    public static Task<string> GetFriendlyNameAsync(this UiNode @this) => FromResult(@this.GetFriendlyName());
    public static Task<double> MatchTopTagsAsync(this UiNode @this, string selector) => FromResult(@this.MatchTopTags(selector));
    public static Task<string> TakeWebScreenShotAsync(this UiNode @this, UiWebScreenShotFormat uiFormat) => FromResult(@this.TakeWebScreenShot(uiFormat));
    public static Task<UiNode> MouseWheelAsync(this UiNode @this, int dx, int dy, UiInputMethod inputMethod, UiDirection direction, int distance, UiCursorMotionType uiCursorMotionType, int cursorMotionDurationMs) => FromResult(@this.MouseWheel(dx, dy, inputMethod, direction, distance, uiCursorMotionType, cursorMotionDurationMs));
    public static Task<UiSelectionResult> FromFocusAsync(this UiNode @this) => FromResult(@this.FromFocus());
    public static Task<UiSelectionResult> GetFocusAsync(this UiNode @this) => FromResult(@this.GetFocus());
    /// <summary>
    /// The default color is the literal 0x0000D7FF marked Orange, and the default mode is
    /// UI_HIGHLIGHT_NODE_AND_CLIPPING. Both are forwarded to StartHighlight whether they are given
    /// or omitted.
    /// </summary>
    public static Task<UiNode> StartHighlightAsync(this UiNode @this, uint color = 0x0000D7FF /*Orange*/ , UiHighlightMode highlightMode = UiHighlightMode.UI_HIGHLIGHT_NODE_AND_CLIPPING) => FromResult(@this.StartHighlight(color, highlightMode));
    public static Task<UiNode> StopHighlightAsync(this UiNode @this) => FromResult(@this.StopHighlight());
    /// <summary>
    /// nativeSelectionOnly defaults to false in this wrapper and in the four item wrappers that
    /// follow, and each of them forwards it unchanged.
    /// </summary>
    public static Task<string[]> GetAllItemsAsync(this UiNode @this, bool nativeSelectionOnly = false) => FromResult(@this.GetAllItems(nativeSelectionOnly));
    public static Task<string[]> GetSelectedItemsAsync(this UiNode @this, bool nativeSelectionOnly = false) => FromResult(@this.GetSelectedItems(nativeSelectionOnly));
    public static Task<string> GetSelectedItemAsync(this UiNode @this, bool nativeSelectionOnly = false) => FromResult(@this.GetSelectedItem(nativeSelectionOnly));
    /// <summary>
    /// clearSelection has no default, so the caller must choose it. The items array is passed by
    /// reference, not copied.
    /// </summary>
    public static Task<UiNode> SelectItemsAsync(this UiNode @this, string[] items, bool clearSelection, bool nativeSelectionOnly = false) => FromResult(@this.SelectItems(items, clearSelection, nativeSelectionOnly));
    public static Task<UiNode> SelectItemAsync(this UiNode @this, string item, bool nativeSelectionOnly = false) => FromResult(@this.SelectItem(item, nativeSelectionOnly));
    public static Task<UiAttributeInfo[]> GetAllAttributesAsync(this UiNode @this) => FromResult(@this.GetAllAttributes());
    /// <summary>
    /// GetSplitSelector reports its two values through out parameters, but a Task can carry only
    /// one value. The pair is therefore packed into a PartialSelectorResult, selector first and
    /// child name second.
    /// </summary>
    public static Task<PartialSelectorResult> GetSplitSelectorAsync(this UiNode @this)
    {
        @this.GetSplitSelector(out var uiNodeSelector, out var childName);
        return FromResult(new PartialSelectorResult(uiNodeSelector, childName));
    }
    /// <summary>
    /// checkElementValidAndReady defaults to true. The request and inputJson are forwarded
    /// unchanged, and the driver's string reply is returned as is.
    /// </summary>
    public static Task<string> ExecuteBrowserDriverRequestAsync(this UiNode @this, UiBrowserDriverRequest request, string inputJson, bool checkElementValidAndReady = true) => FromResult(@this.ExecuteBrowserDriverRequest(request, inputJson, checkElementValidAndReady));
    public static Task<ActionType[]> GetSupportedActionsAsync(this UiNode @this) => FromResult(@this.GetSupportedActions());
    /// <summary>
    /// GetAncestryInfo fills two out parameters, the JSON string and the node array. They are
    /// combined into one UiAncestryInfoResultData so that a single Task can carry both.
    /// </summary>
    public static Task<UiAncestryInfoResult> GetAncestryInfoAsync(this UiNode @this)
    {
        @this.GetAncestryInfo(
            out var downTopJson,
            out var ancestryNodesArray);

        var result = new UiAncestryInfoResultData(downTopJson, ancestryNodesArray);
        // The upcast makes FromResult infer T as UiAncestryInfoResult. Without it T would be
        // UiAncestryInfoResultData, and because Task<T> is not covariant,
        // Task<UiAncestryInfoResultData> would not convert to the declared return type.
        return FromResult((UiAncestryInfoResult)result);
    }
    /// <summary>
    /// Here the node array is the return value and the JSON is the out parameter, the reverse of
    /// GetAncestryInfo. Take care to still pass the JSON first and the nodes second to the
    /// constructor.
    /// </summary>
    public static Task<UiAncestryInfoResult> GetAncestryInfoWithSelectorConstraintsAsync(this UiNode @this, UiNode[] topDownHierarchyConstraint, string selectorStringConstraint, UiAncestryInfoFlags ancestryFlags)
    {
        var ancestryNodesArray = @this.GetAncestryInfoWithSelectorConstraints(
            topDownHierarchyConstraint,
            selectorStringConstraint,
            ancestryFlags,
            out var downTopJson);

        var result = new UiAncestryInfoResultData(downTopJson, ancestryNodesArray);
        return FromResult((UiAncestryInfoResult)result);
    }
    public static Task<UiBrowserBlockedByDialogResult> IsBrowserBlockedByADialogAsync(this UiNode @this) => FromResult(@this.IsBrowserBlockedByADialog());
    public static Task<UiBrowserBlockedByModalResult> IsBrowserBlockedByAModalAsync(this UiNode @this) => FromResult(@this.IsBrowserBlockedByAModal());
    public static Task<UiBrowserDialogScopeSetupResponse> BrowserDialogScopeSetupAsync(this UiNode @this, UiBrowserDialogScopeSetupRequest request) => FromResult(@this.BrowserDialogScopeSetup(request));
    public static Task<UiBrowserDialogScopeCheckResponse> BrowserDialogScopeCheckAsync(this UiNode @this, UiBrowserDialogScopeCheckRequest request) => FromResult(@this.BrowserDialogScopeCheck(request));
    public static Task<UiBrowserDialogScopeTeardownResponse> BrowserDialogScopeTeardownAsync(this UiNode @this, UiBrowserDialogScopeTeardownRequest request) => FromResult(@this.BrowserDialogScopeTeardown(request));
    public static Task<string> SerializeNodeAsync(this UiNode @this) => FromResult(@this.SerializeNode());
    public static Task<UiNode> DeserializeNodeAsync(this UiNode @this, string json) => FromResult(@this.DeserializeNode(json));
    public static Task<int> ComputeSelectorIndexAsync(this UiNode @this, UiComputeSelectorIndexRequest request) => FromResult(@this.ComputeSelectorIndex(request));

    /// <summary>
    /// Shared by every wrapper above. None of them is an async method, so a driver exception is
    /// thrown before this runs and reaches the caller directly instead of arriving in a faulted
    /// Task.
    /// </summary>
    private static Task<T> FromResult<T>(T result) => Task.FromResult(result);

    /// <summary>
    /// This nested class has default private access, so outside code sees it only as
    /// UiAncestryInfoResult or IUiAncestryInfoResult. It only stores the two values gathered by the
    /// ancestry wrappers.
    /// </summary>
    class UiAncestryInfoResultData : UiAncestryInfoResult, IUiAncestryInfoResult
    {
        public string downTopAncestryInfoJson { get; set; }
        /// <summary>
        /// Holds the node array it was given, not a copy, so changes made to that array after
        /// construction show through here.
        /// </summary>
        public object[] downTopAncestryNodes { get; set; }

        /// <summary>
        /// Does no checks, so a null JSON string or a null array is stored unchanged.
        /// </summary>
        public UiAncestryInfoResultData(string downTopAncestryInfoJson, object[] downTopAncestryNodes)
        {
            this.downTopAncestryInfoJson = downTopAncestryInfoJson;
            this.downTopAncestryNodes = downTopAncestryNodes;
        }
    }
}
