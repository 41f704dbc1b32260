/*
 * Form element kinds, serialized in typed bags under the ElementType key.
 */
using UiPath.Semantic.Activities.Collection;

namespace UiPath.Semantic.Activities.Execution.Engine.Models;

[TypedBagJsonSerialized("ElementType")]
internal enum FormElementType
{
    Input,
    Checkbox,
    RadioButton,
    Dropdown,
    Datepicker
}
