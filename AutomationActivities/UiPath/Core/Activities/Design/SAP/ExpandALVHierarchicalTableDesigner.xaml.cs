/*
 * WPF designer for the SAP activity that expands a hierarchical ALV table. When an element is
 * picked, UpdateElement reads the parent table's where-clause data and writes the columns, focused
 * column, level names and values, and the table selector in one editing scope. On load, the
 * per-level column lists are rebuilt from prefixed AllColumns entries. Changes to FocusedColumn
 * switch SelectLevel1, and combobox selections are written back as string arguments.
 */
using System.Activities;
using System.Activities.Presentation.Model;
using System.ComponentModel;
using System.Diagnostics;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using UiPath.Core.Activities.Designers.Contracts;
using UiPath.Core.Activities.Design.Designers.SAP;
using UiPath.Core.Activities.Properties;
using UiPath.Platform.ObjectLibrary;
using UiPath.Shared.Activities;
using UiPath.UIAutomationNext.Activities.Design.Controls;
using UiPath.UIAutomationNext.Activities.Design.Extensions;

namespace UiPath.Core.Activities.Design.SAP;

[SapSupportedFrameworkAttribute(SapSupportedFramework.WinGui)]
internal partial class ExpandALVHierarchicalTableDesigner : BaseSelectDesigner, ISAPActivityTargetControl,
    IUpdateableElementDesigner
{
    public ExpandALVHierarchicalTableDesigner()
    {
        InitializeComponent();
        this.EnsureSapCheck();
    }

    protected override void OnModelItemChanged(object newItem)
    {
        base.OnModelItemChanged(newItem);
        if (ModelItem == null)
        {
            return;
        }

        // Entries carry a two-character level prefix. For example, AllColumns ["0/MAT","1/PLANT"]
        // gives ColumnsLevel0 ["MAT"] and ColumnsLevel1 ["PLANT"]. A null AllColumns leaves both
        // lists null. These writes go to the activity object directly, not through ModelItem.
        if (ModelItem.GetCurrentValue() is UiPath.Core.Activities.SAP.ExpandALVHierarchicalTable activity)
        {
            activity.ColumnsLevel0 = activity.AllColumns?
                .Where(c => c.StartsWith("0/"))
                .Select(c => c.Substring(2))
                .ToList();
            activity.ColumnsLevel1 = activity.AllColumns?
                .Where(c => c.StartsWith("1/"))
                .Select(c => c.Substring(2))
                .ToList();
        }

        // This subscribes to the current model item each time the model item changes.
        ModelItem.PropertyChanged += ModelItemPropertyChanged;
    }

    private void ModelItemPropertyChanged(object sender, PropertyChangedEventArgs e)
    {
        if (e.PropertyName == "FocusedColumn")
        {
            UpdateSelectLevel1Availability();
        }
    }

    private void UpdateSelectLevel1Availability()
    {
        // ReSharper disable once PossibleNullReferenceException
        var focusedIaVal = ModelItem.GetValue<InArgument<string>>("FocusedColumn");
        // SelectLevel1 becomes false only when the value is readable and starts with "0", as in
        // "0/MAT". An unreadable, null or level-1 value sets it to true.
        if (focusedIaVal.TryGetInArgumentValue(out var focusedColumn) && focusedColumn?.StartsWith("0") == true)
        {
            ModelItem.SetValue("SelectLevel1", false);
            return;
        }

        ModelItem.SetValue("SelectLevel1", true);
    }

    public BaseTargetControl TargetControl => TargetSelector;
    protected override TargetSelectorControl TargetSelectorControl => TargetSelector;

    public void UpdateElement(ModelItem modelItem, UiPath.Core.UiElement node)
    {
        if (node == null)
        {
            return;
        }

        // selector is null when there is no Target value or it has no Selector property.
        var selector = modelItem.Properties["Target"].Value?.Properties.Find("Selector");
        string[] columns0, columns1, columnNames, columnValues;
        UiPath.Core.UiElement table;
        string focused;
        try
        {
            // The where-clause data is taken from the node's parent, which is treated as the
            // table.
            table = node.Parent();

            table.GetWhereClause(node, out focused, out var level0Columns, out var level1Columns, out columnNames,
                out columnValues);
            columns0 = level0Columns;
            columns1 = level1Columns;
        }
        catch (Exception ex)
        {
            // On failure, the selector is cleared and the error is traced. The user sees the
            // exception message for a UiPath error code, or a generic resource text otherwise, and
            // no other property is touched.
            selector?.SetValue(null);
            ex.Trace(TraceEventType.Error);
            TargetSelector.WindowService.Value.ShowError(
                ex.HResult.IsUiPathErrorCode() ? ex.Message : UiPath_Core_Activities.ExpandALVHierarchicalTableError);
            return;
        }

        // Level-0 columns come first and keep their prefixes, while the per-level lists get them
        // stripped. Strings shorter than two characters are kept unchanged.
        var allColumns = new string[columns0.Length + columns1.Length];
        columns0.CopyTo(allColumns, 0);
        columns1.CopyTo(allColumns, columns0.Length);

        Func<string, string> removePrefix = s => s.Length >= 2 ? s.Substring(2) : s;
        // All writes below are applied as one edit when Complete is called.
        using (var editingScope = modelItem.BeginEdit())
        {
            modelItem.SetValue("AllColumns", allColumns.ToList());
            modelItem.SetValue("ColumnsLevel0", columns0.Select(removePrefix).ToList());
            modelItem.SetValue("ColumnsLevel1", columns1.Select(removePrefix).ToList());
            modelItem.SetInArgumentValue("FocusedColumn", focused);
            var names = columnNames.Select(removePrefix).ToArray();
            // Level names and values are written only when their counts match and are 1 or 2. Any
            // other count leaves the level arguments as they were.
            if (columnNames.Length == columnValues.Length)
            {
                switch (columnNames.Length)
                {
                    case 1:
                        modelItem.SetInArgumentValue("ColumnNameLevel0", names[0]);
                        modelItem.SetInArgumentValue("ColumnValueLevel0", columnValues[0]);
                        break;
                    case 2:

                        modelItem.SetInArgumentValue("ColumnNameLevel0", names[0]);
                        modelItem.SetInArgumentValue("ColumnValueLevel0", columnValues[0]);
                        modelItem.SetInArgumentValue("ColumnNameLevel1", names[1]);
                        modelItem.SetInArgumentValue("ColumnValueLevel1", columnValues[1]);
                        break;
                    // no default
                }
            }

            if (selector != null)
            {
                // The target's selector is replaced with the table's selector text, not the picked
                // node's.
                selector.SetValue(InArgument<string>.FromValue(table.Selector.Text));
            }

            editingScope.Complete();
        }
    }

    /// <summary>
    /// Walks up the Parent chain from the changed ComboBox to the nearest ComboboxControl. The
    /// selected item's text goes into the property named by that control's PropertyName. Nothing is
    /// written if no such control or property is found, and a null selection gives an argument with
    /// a null value.
    /// </summary>
    private void ColumnComboboxControlSelectionChanged(object sender, RoutedEventArgs e)
    {
        var combobox = e.OriginalSource as ComboBox;
        var owner = combobox!.Parent as FrameworkElement;
        while (owner != null && owner is not UIAutomationNext.Activities.Design.Controls.ComboboxControl)
        {
            owner = owner?.Parent as FrameworkElement;
        }

        var control = owner as ComboboxControl;
        if (control != null)
        {
            var property = ModelItem.Properties.Find(control.PropertyName);
            var value = combobox.SelectedItem;
            if (property != null)
            {
                property.SetValue(new InArgument<string>(value?.ToString()));
            }
        }
    }
}
