/*
 * Provides a designer property editor that edits a dictionary- or collection-valued activity
 * property in a dynamic argument dialog. ShowDialog finds the activity that owns the property and
 * opens an editing scope on the property's model item. If the dialog is confirmed, it commits the
 * scope and writes a fresh copy of the dictionary back to the property; if it is cancelled, it
 * reverts every change made in the dialog.
 */
using System.Activities;
using System.Activities.Presentation;
using System.Activities.Presentation.Converters;
using System.Activities.Presentation.Model;
using System.Activities.Presentation.PropertyEditing;
using System.Collections.Generic;
using System.Linq;
using System.Windows;

namespace UiPath.Core.Activities.Design;

internal class ArgumentDictionaryEditor : DialogPropertyValueEditor
{
    public ArgumentDictionaryEditor()
    {
        // The inline view comes from the shared editor resources under this key; the full dialog
        // opens only through ShowDialog.
        InlineEditorTemplate = (DataTemplate)EditorResources.GetResources()["ArgumentDictionaryEditor"];
    }

    public override void ShowDialog(PropertyValue propertyValue, IInputElement commandSource)
    {
        var propertyName = propertyValue.ParentProperty.PropertyName;
        var title = propertyValue.ParentProperty.DisplayName ?? propertyName;
        // The converter maps the property entry to the ModelItem of the activity that owns it,
        // which supplies the editing context, view and property lookup below.
        var ownerActivity = new ModelPropertyEntryToOwnerActivityConverter().Convert(propertyValue.ParentProperty,
            typeof(ModelItem), false,
            null) as ModelItem;
        var editingContext = ownerActivity.GetEditingContext();
        var options = new DynamicArgumentDesignerOptions
        {
            Title = title,
        };
        // The Dictionary view of the property is preferred, and its Collection view is used when
        // that is null, so both kinds of property are edited through one ModelItem.
        var modelItem = (ModelItem)ownerActivity.Properties[propertyName].Dictionary ?? ownerActivity.Properties[propertyName].Collection;
        using ModelEditingScope editingScope = modelItem.BeginEdit(propertyName + "Editing");
        if (DynamicArgumentDialog.ShowDialog(ownerActivity, modelItem, editingContext, ownerActivity.View, options))
        {
            editingScope.Complete();
            if (modelItem.GetCurrentValue() is Dictionary<string, Argument> argumentDictionary)
            {
                // ToDictionary builds a new dictionary from the committed entries, so the property
                // is set to a new instance rather than the object the dialog edited.
                ownerActivity.Properties[propertyName].SetValue(argumentDictionary.ToDictionary(e => e.Key, e => e.Value));
            }
        }
        else
        {
            editingScope.Revert();
        }
    }
}
