// Stand-in for the native automation driver's UiNode coclass interface (the driver's type library
// is not here): the node interface in its newest form, which adds to IUiElement2 the members below
// and changes the result of GetFocus, IsBrowserBlockedByADialog and ScrapeMultipleNodes.
// StandInUiNode implements it.
namespace UiPath
{
    public interface UiNode : IUiElement2
    {
        UiNode Click(UiClickProperties clickProperties);

        UiNode FromRelativePoint(int x, int y, UiRelativeTo relativeTo, UiElementPurpose elementPurpose);

        UiNode FrameParent();

        new UiSelectionResult GetFocus();

        new UiSelectionResult FromFocus();

        UiAttributeInfo[] GetAllAttributes();

        UiMobileOCRSetting[] QueryMobileOCRSettings();

        string GetRelativeSelector(UiNode relativeAncestor);

        void GetSplitSelector(out string uiNodeSelector, out string childName);

        string InjectAndRunJS(string jsCode, string inputParameter, UiInjectJsExecutionWorld world);

        string RunJS(string scriptName, string inputArgs);

        string TakeWebScreenShot(UiWebScreenShotFormat format);

        new UiScrapeResult[] ScrapeMultipleNodes(object[] inputNodes, UiScrapeOptions scrapeOptions);

        string[] GetAllItems(bool nativeSelectionOnly);

        string[] GetSelectedItems(bool nativeSelectionOnly);

        string GetSelectedItem(bool nativeSelectionOnly);

        UiNode SelectItems(string[] items, bool clearSelection, bool nativeSelectionOnly);

        UiNode SelectItem(string item, bool nativeSelectionOnly);

        string ExecuteBrowserDriverRequest(UiBrowserDriverRequest request, string inputJson, bool checkElementValidAndReady);

        ActionType[] GetSupportedActions();

        object[] GetAncestryInfoWithSelectorConstraints(UiNode[] topDownHierarchyConstraint, string selectorStringConstraint, UiAncestryInfoFlags ancestryFlags, out string downTopJson);

        new UiBrowserBlockedByDialogResult IsBrowserBlockedByADialog();

        UiBrowserBlockedByModalResult IsBrowserBlockedByAModal();

        UiBrowserDialogScopeSetupResponse BrowserDialogScopeSetup(UiBrowserDialogScopeSetupRequest request);

        UiBrowserDialogScopeCheckResponse BrowserDialogScopeCheck(UiBrowserDialogScopeCheckRequest request);

        UiBrowserDialogScopeTeardownResponse BrowserDialogScopeTeardown(UiBrowserDialogScopeTeardownRequest request);

        string SerializeNode();

        UiNode DeserializeNode(string json);

        int ComputeSelectorIndex(UiComputeSelectorIndexRequest request);
    }
}
