namespace UiPath.Semantic.Activities.Services.Contracts;

internal partial record SemanticGroupHighlight;
