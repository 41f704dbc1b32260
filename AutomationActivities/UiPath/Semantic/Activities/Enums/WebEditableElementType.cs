/*
 * Public web editable element kinds. Invalid is zero, so it is the default value.
 */
namespace UiPath.Semantic.Activities.Enums
{
    public enum WebEditableElementType
    {
        Invalid,
        TextArea,
        Input,
        ContentEditable
    }
}
