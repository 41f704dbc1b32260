/*
 * Input variants, serialized in typed bags under the InputType key. Unknown is zero.
 */
using UiPath.Semantic.Activities.Collection;

namespace UiPath.Semantic.Activities.Execution.Engine.Models;

[TypedBagJsonSerialized("InputType")]
internal enum FormInputType
{
    Unknown,
    Standard,
    Autocomplete
}
