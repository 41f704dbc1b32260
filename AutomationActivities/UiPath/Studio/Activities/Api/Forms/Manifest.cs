using UiPath.Api.Attributes;
using System;

namespace UiPath.Studio.Activities.Api.Forms;

/// <summary>
/// A form event is a user action happening on a form, describing the activity definition that will be added to the activity tree when such an action occurs.
/// </summary>
/// <example>
/// A button named "Validate_1" of type "Button" with an "OnClick" handler which references "validateDataHandler"
/// will generate a workflow activity with name "validateDataHandler" whenever clicked:
///
/// Button Validate_1
///   OnClick validateDataHandler
///
/// For more details about how the argument data type is set, see <see cref="TriggerArgsDataType"/>.
/// </example>
[FeatureRequirement("FormsV1")]
public sealed class FormEventDefinition : FormNamedElement
{
    /// <summary>
    /// EventId is the event the addin fires for this element, and Id and Label are inherited from
    /// FormNamedElement. TriggerArgsDataType starts as typeof(object). Per its doc, leaving it at
    /// that default is what lets the core side pick the argument type, so only a caller that must
    /// pin a type should change it.
    /// </summary>
    public string EventId { get; set; }

    /// <summary>
    /// When a form event is triggered, the addin triggers the underlying form event <see cref="EventId"/>
    /// with an arbitrary argument.
    /// The addin itself doesn't have any understanding of the data being passed along.
    ///
    /// The decision of the <see cref="Type"/> for the form event trigger argument is done core-side and when the user
    /// adds a trigger to their implementation, at deserialization, the <see cref="Type"/> is read.
    ///
    /// UiPath libraries MUST NOT set this value to let the core side auto-detect this value.
    /// </summary>
    public Type TriggerArgsDataType { get; set; } = typeof(object);
}

/// <summary>
/// A form field is a named form element which the user of the API can manipulate.
/// The first prerequisite for a form field is unique name.
/// This field is used to create and match C# field name, so it must be a valid C# identifier.
/// Field naming conventions are enforced by the Addin application, which will recommend a default value based on the <see cref="Kind"/>
/// value.
/// Instances of this type are used to assume unique field naming conventions.
/// </summary>
[FeatureRequirement("FormsV1")]
public class FormFieldDefinition : FormNamedElement
{
    /// <summary>
    /// Represents the type of form field.
    /// </summary>
    public string Kind { get; set; }
}

/// <summary>
/// Every form element in the form designer addin has a unique name.
/// In activities terms, a form element is either a form field or a form event.
///
/// Form fields are form elements which the user of the API can interact with through generated source code
/// (retrieving values from the document, updating the document...).
///
/// Form events are user actions on the form, such as clicking a button.
/// </summary>
[FeatureRequirement("FormsV1")]
public abstract class FormNamedElement
{
    /// <summary>
    /// Represents a unique (in its form, Identifier)
    /// identifier for a field, based on its source type.
    /// </summary>
    public string Id { get; set; }

    /// <summary>
    /// Sets the display name in the Designer's property grid.
    /// </summary>
    public string Label { get; set; }
}
