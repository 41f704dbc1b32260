/*
 * An autocomplete entry whose text form is just its Name.
 */
namespace UiPath.UIAutomationNext.Activities.Design.Models;

internal class AutoCompleteBoxItem
{
    public string Name { get; set; }

    public string Description { get; set; }

    public override string ToString()
    {
        return Name;
    }
}
