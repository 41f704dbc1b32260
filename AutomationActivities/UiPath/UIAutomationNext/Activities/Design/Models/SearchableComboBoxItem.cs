namespace UiPath.UIAutomationNext.Activities.Design.Models;

/// <summary>
/// An entry of a combo box that the user can search by name, with a description beside it.
/// </summary>
internal class SearchableComboBoxItem
{
    public SearchableComboBoxItem(string name, string value = null, string description = null)
    {
        Name = name;
        Value = value;
        Description = description;
    }

    public string Name { get; }

    public string Value { get; }

    public string Description { get; }

    public bool IsNameBold { get; set; }
}
