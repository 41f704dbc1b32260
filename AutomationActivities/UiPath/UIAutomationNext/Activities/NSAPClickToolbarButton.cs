/*
 * Reuses all of NSelectItem's behaviour. It only relabels Item in the designer as a toolbar button
 * and has no execution logic of its own.
 */
using System.Activities;
using System.ComponentModel;
using UiPath.UIAutomationNext.Activities.Attributes;
using UiPath.UIAutomationNext.Attributes;
using UiPath.UIAutomationNext.Contracts;
using UiPath.UIAutomationNext.Enums;
using Resources = UiPath.UIAutomationNext.Properties.UiPath_UIAutomationNext;

namespace UiPath.UIAutomationNext.Activities;

[ActivityType(SelectionActivityType.NSAPClickToolbarButton)]
[LocalizedActivityCategory]
[LocalizedDisplayName(nameof(Resources.ActivityNameSAPClickToolbarButton))]
[LocalizedDescription(nameof(Resources.ActivityDescriptionSAPClickToolbarButton))]
public class NSAPClickToolbarButton : NSelectItem
{
    /// <summary>
    /// Unlike the sibling activities, this calls base() rather than this(null). Its parameterless
    /// path therefore runs NSelectItem's parameterless constructor.
    /// </summary>
    public NSAPClickToolbarButton() : base()
    {
    }

    internal NSAPClickToolbarButton(IServiceResolver serviceResolver) : base(serviceResolver)
    {
    }

    /// <summary>
    /// Gets or sets the item
    /// </summary>
    [LocalizedCategory(nameof(Resources.CategoryInput))]
    [LocalizedDisplayName(nameof(Resources.PropertyToolbarButton))]
    [LocalizedDescription(nameof(Resources.PropertyToolbarButtonDescription))]
    public override InArgument<string> Item { get => base.Item; set => base.Item = value; }
}
