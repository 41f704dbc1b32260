using UiPath.UIAutomationNext.Contracts;

namespace UiPath.Semantic.Activities.Services.Contracts;

internal partial record TopLayerExtractionRequest(IUiNodeX RootNode, string SessionId, bool EnableMainPopupExtraction, bool AllowOnlySmallItemsExtraction, bool OnlyMainDialogs);
