using UiPath.Semantic.Activities.Contracts;

namespace UiPath.Semantic.Activities.Models;

internal class WebDropDownDetectionResult
{
    /// <summary>
    /// Items and the multiselect flag are copied from result, so result must not be null.
    /// </summary>
    public WebDropDownDetectionResult(string id, WebSelectResult result, bool isLazy, bool hasAutoSelected)
    {
        Id = id;
        Items = result.items;
        IsLazy = isLazy;
        HasAutoSelected = hasAutoSelected;
        IsMultiSelectable = result.isMultiSelectable;
    }

    /// <summary>
    /// The unique identifier of the dropdown, used to avoid getting the same results in a previous context.
    /// </summary>
    public string Id { get; }

    /// <summary>
    /// All the items of the dropdown, including selected ones. The selected items have denoted with IsSelected = true
    /// The items have the order as in the UI for select dropdowns or as in HTML tree fo tag-based dropdowns.
    /// </summary>
    public WebDropDownItem[] Items { get; }

    /// <summary>
    /// Indicates whether items were loaded on demand, latter on, on specific action as scroll made in a list.
    /// </summary>
    public bool IsLazy { get; }

    /// <summary>
    /// Indicates if an item of the dropdown has been selected. For example by clicking one of the `Items` elements.
    /// </summary>
    public bool HasAutoSelected { get; }

    /// <summary>
    /// Indicates if the dropdown allows multiple items to be selected.
    /// </summary>
    public bool IsMultiSelectable { get; }
    
    /// <summary>
    /// Valid only with at least one item and a non-blank Id. Null Items counts as invalid.
    /// </summary>
    public bool IsValid => Items is { Length: > 0 } && !Id.IsNullOrWhiteSpace();

    /// <summary>
    /// A new instance on every access, with a null Id and no items, so it is never valid.
    /// </summary>
    public static WebDropDownDetectionResult Empty => new WebDropDownDetectionResult(null, new WebSelectResult(), false, false);
}
