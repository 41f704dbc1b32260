/*
 * Describes a radio button group: its optional label element, its parent element, its label text
 * and its item elements.
 */
using System.Collections.Generic;
using System.Linq;

namespace UiPath.Semantic.Activities.Models;

internal class RadioButtonGroupInfo : IGroupInfo
{
    public IRawUiNodeElement? Label { get; init; }

    public IRawUiNodeElement Parent { get; init; }

    public string TextLabel { get; init; }

    public IEnumerable<IGroupElementInfo> Elements { get; init; }

    /// <summary>
    /// Recomputed on each read: the first item that is a selected radio item, or null if none is.
    /// </summary>
    public IGroupElementInfo? SelectedItem => Elements.FirstOrDefault(x => x is IRadioItemInfo { IsSelected: true });
}
