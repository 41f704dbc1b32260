namespace UiPath.Semantic.Activities.Models;

/// <summary>
/// The web framework a page is built with, as the page script detects it, and which of its
/// variants; variant 0 is the framework's plain form.
/// </summary>
internal record DOMFrameworkTypeWithVariant(DOMFrameworkType Type, uint Variant = 0);
