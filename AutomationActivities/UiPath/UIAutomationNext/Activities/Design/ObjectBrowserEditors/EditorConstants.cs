/*
 * String constants shared by the object browser editors: a selection name, a component resource
 * path to a XAML style, an icon package name and a hex colour string.
 */
namespace UiPath.UIAutomationNext.Activities.Design.ObjectBrowserEditors;

internal static class EditorConstants
{
    public const string UnifiedTargetSelectionName = "UnifiedTarget";
    public const string ContentIconAssemblyUri = "/UiPath.UIAutomationNext.Activities.Design;component\\LibraryObjectContainerControlStyle.xaml";
    public const string IconPackage = "UnifiedTarget";
    public const string DisplayColor = "#E0F9E8";
}
