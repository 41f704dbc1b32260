/*
 * Designer for an activity that calls a method on an ActiveX element chosen by indicating it on
 * screen. When indication completes, the element's type info (a JSON string) is stored in
 * ActiveXTypeInfo, and its method names are stored in MethodItems, the property named by
 * ItemsPropertyName. Picking a method by index fills MethodName, InvokeType and default Arguments
 * from that same JSON, so the list order from GetActiveXMethods must match the indexes that the
 * helper resolves. The other handlers do nothing until type info has been captured.
 */
namespace UiPath.Core.Activities.Design;

using System;
using System.Activities;
using System.Activities.Presentation;
using System.Activities.Presentation.Model;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;

public partial class InvokeActiveXDesigner : BaseSelectDesigner
{
    public InvokeActiveXDesigner()
    {
        InitializeComponent();
        // Bindings in the XAML, such as DefineButtonText, resolve against the designer itself.
        DataContext = this;
        TargetSelector.IndicateOnScreenCompleted += IndicateCompleted;
    }

    /// <summary>
    /// These are the model property names handed to BaseSelectDesigner for the option list and the
    /// selected item.
    /// </summary>
    protected override string ItemsPropertyName => "MethodItems";

    protected override string ItemPropertyName => "MethodName";

    public string DefineButtonText => Properties.UiPath_Core_Activities_Design.DefineText + "...";

    public void IndicateCompleted(object sender, UiElement uiElement)
    {
        // The handler returns without changes when no element was indicated or the model lacks any
        // of the properties it writes.
        if (uiElement is null
            || ModelItem.Properties["ActiveXTypeInfo"] is null
            || ModelItem.Properties["Arguments"] is null
            || ModelItem.Properties["MethodName"] is null
            || ModelItem.Properties["MethodItems"] is null) return;

        var activeXTypeInfoModelProperty = ModelItem.Properties["MethodItems"];
        try
        {
            // The cast yields null when the element's attribute is not a string.
            var jsonTypeInfo = uiElement.Get("activextypeinfo", false) as string;
            ModelItem.Properties["ActiveXTypeInfo"].SetValue(jsonTypeInfo);
            // The method and arguments belonged to the previously indicated control, so they are
            // cleared before the new list is built.
            ModelItem.Properties["MethodName"].SetValue(null);
            ModelItem.Properties["Arguments"].SetValue(new Dictionary<string, Argument>());
            var rawList = ActiveXTypeInfoHelper.GetActiveXMethods(jsonTypeInfo);

            var resultList = new List<string>();
            foreach (var item in rawList)
            {
                // Characters the helper treats as invalid in XML are replaced with "*" in each
                // displayed name. The raw JSON is kept for index lookups.
                resultList.Add(item.CleanInvalidXmlChars("*"));
            }

            activeXTypeInfoModelProperty.SetValue(resultList);
        }
        catch (Exception ex)
        {
            // Any property set before the failure keeps its new value.
            UiPath.NativeMessageBox.ShowError(ex.Message);
        }
    }

    private void ComboboxControl_SelectionChanged(object sender, RoutedEventArgs e)
    {
        if (IsModelItemInvalid()) return;

        if (e.OriginalSource is ComboBox control)
        {
            // The index is resolved against the stored JSON rather than the cleaned display
            // strings.
            var index = control.SelectedIndex;
            var activeXTypeInfo = ModelItem.Properties["ActiveXTypeInfo"].ComputedValue as string;
            ModelItem.Properties["MethodName"].SetValue(new InArgument<string>(ActiveXTypeInfoHelper.GetMethodName(index, activeXTypeInfo)));
            ModelItem.Properties["InvokeType"].SetValue(ActiveXTypeInfoHelper.GetMethodInvokeType(index, activeXTypeInfo));
            ModelItem.Properties["Arguments"].SetValue(ActiveXTypeInfoHelper.GetDefaultMethodArguments(index, activeXTypeInfo));
        }
    }

    private void DefineArgsButton_Click(object sender, RoutedEventArgs e)
    {
        if (IsModelItemInvalid()) return;

        var argumentsModelItem = ModelItem.Properties["Arguments"].Dictionary;
        var dynamicArgumentScope = new DynamicArgumentDesignerOptions { Title = Properties.UiPath_Core_Activities_Design.MethodParametersTitle };
        // As in the Arguments editor, the scope either commits every dialog edit together or
        // reverts them all on cancel.
        using (var editingScope = argumentsModelItem.BeginEdit("ArgumentsEditing"))
        {
            if (DynamicArgumentDialog.ShowDialog(ModelItem, argumentsModelItem, Context, ModelItem.View, dynamicArgumentScope))
            {
                editingScope.Complete();
            }
            else
            {
                editingScope.Revert();
            }
        }
    }

    private void CustomTypes_OnClick(object sender, RoutedEventArgs e)
    {
        if (IsModelItemInvalid()) return;

        var json = ModelItem.Properties["ActiveXTypeInfo"].ComputedValue as string;
        string items = "";
        try
        {
            // With empty type info, items stays "" and the dialog opens blank. If the helper
            // throws, the error is shown and the dialog still opens.
            if (json.Length > 0)
            {
                items = ActiveXTypeInfoHelper.GetCustomTypes(json);
            }

        }
        catch (Exception ex)
        {
            UiPath.NativeMessageBox.ShowError(ex.Message);
        }

        var dialog = new CodeDisplayDialog(null, items);
        dialog.ShowOkCancel();

        // Focus moves to InputArguments once the dialog has closed and the dispatcher is idle.
        Dispatcher.Invoke(() => InputArguments.Focus(), DispatcherPriority.ContextIdle);
    }

    /// <summary>
    /// Every handler other than IndicateCompleted bails out when any property is missing or no type
    /// info has been captured yet, so none of them dereference null.
    /// </summary>
    private bool IsModelItemInvalid()
    {
        return ModelItem.Properties["ActiveXTypeInfo"] is null
            || ModelItem.Properties["Arguments"] is null
            || ModelItem.Properties["InvokeType"] is null
            || ModelItem.Properties["MethodName"] is null
            || ModelItem.Properties["MethodItems"] is null
            || ModelItem.Properties["ActiveXTypeInfo"]?.ComputedValue is null
            || ModelItem.Properties["Arguments"]?.Dictionary is null;
    }
}
