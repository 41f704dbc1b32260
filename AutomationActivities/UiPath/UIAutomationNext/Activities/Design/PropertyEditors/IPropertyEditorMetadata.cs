/*
 * Describes a property editor: the owning type, the property name, the editor type and the base
 * editor type.
 */
using System;

namespace UiPath.UIAutomationNext.Activities.Design.PropertyEditors;

internal interface IPropertyEditorMetadata
{
    Type Type { get; }        
    string PropertyName { get; }
    Type EditorType { get; }
    Type BaseEditorType { get; }
}
