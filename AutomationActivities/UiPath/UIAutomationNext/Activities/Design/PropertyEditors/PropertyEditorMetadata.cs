using System;
using System.Activities.Presentation.PropertyEditing;

namespace UiPath.UIAutomationNext.Activities.Design.PropertyEditors;

/// <summary>
/// The editor of one property of the model type T, shown as an inline value editor.
/// </summary>
internal class PropertyEditorMetadata<T> : IPropertyEditorMetadata
{
    public PropertyEditorMetadata(string propertyName)
    {
        PropertyName = propertyName;
    }

    public Type Type => typeof(T);

    public string PropertyName { get; }

    public Type EditorType { get; private set; }

    public Type BaseEditorType => typeof(PropertyValueEditor);

    public PropertyEditorMetadata<T> WithEditor<TEditor>() where TEditor : PropertyValueEditor
    {
        EditorType = typeof(TEditor);
        return this;
    }
}
