/*
 * Public consumer name constants whose casing differs, e.g. "Jarvis" against "UIA", so compare
 * exactly.
 */
namespace UiPath.Semantic.Activities.Contracts.Models;

public static class SemanticConsumers
{
    public const string ClipboardAI = "CLIPBOARD-AI";
    public const string Jarvis = "Jarvis";
    public const string Wingman = "WINGMAN";
    public const string UIA = "UIA";
}
