/*
 * Inputs to a trigger factory: the form's metadata and the id of an element within it.
 */
using UiPath.Api.Attributes;

namespace UiPath.Studio.Activities.Api.Forms;

[FeatureRequirement("FormsV1")]
public sealed class FormEventTriggerFactoryArgs
{
    public FormMetadata Form { get; set; }
    public string ElementId { get; set; }
}
