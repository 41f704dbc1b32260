using UiPath.UIAutomationNext.Contracts;

namespace UiPath.Semantic.Activities.Services.Contracts;

internal partial record TopLayerExtractionResult(IUiNodeX Node, string Id, string Tag, string Role);
