/*
 * Describes one dialog button: a numeric id, a label, and flags for the default and cancel roles.
 */
using UiPath.Api.Attributes;

namespace UiPath.Studio.Activities.Api.DialogServices;

[FeatureRequirement("DialogServiceV1")]
public sealed class Button
{
    public int Id { get; set; }
    public string Label { get; set; }
    public bool IsDefault { get; set; }
    public bool IsCancel { get; set; }
}
