/*
 * A designer view model that keeps a hierarchical ALV table activity's column lists in step with
 * its model item and fills its properties from a target the user indicates. After Connect, each
 * TargetIndicated event reads the table node info. It then writes all columns, the focused column
 * and up to two hint name/value pairs into the model item in one edit scope. A later AllColumns
 * change splits the stored marked names into ColumnsLevel0 and ColumnsLevel1 with their markers
 * removed. A FocusedColumn change recomputes SelectLevel1 and writes it back to the model item.
 */
using System;
using System.Activities.Presentation.Model;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using UiPath.UIAutomationNext.Activities.Design.Extensions;
using UiPath.UIAutomationNext.Activities.Design.Services.Contracts;
using UiPath.UIAutomationNext.Activities.Design.ViewModels.Contracts;
using UiPath.UIAutomationNext.Contracts;
using UiPath.UIAutomationNext.Models;

namespace UiPath.UIAutomationNext.Activities.Design.ViewModels.SAP;

internal class SAPExpandALVHierarchicalTableViewModel : ActivityViewModel
{
    /// <summary>
    /// Level markers that begin each stored column name. AllColumns keeps the markers so the two
    /// levels can be separated later.
    /// </summary>
    private const string LEVEL_0 = "0/";
    private const string LEVEL_1 = "1/";
    private readonly IWindowService _windowService;
    private IBaseTargetPreviewViewModel _targetPreviewViewModel;
    /// <summary>
    /// This stays null until it is first read or set. The getter then caches the value derived from
    /// FocusedColumn.
    /// </summary>
    private bool? _selectLevel1;
    private List<string> _columnsLevel0;
    private List<string> _columnsLevel1;

    public SAPExpandALVHierarchicalTableViewModel() : this(
        UiPath.UIAutomationNext.Activities.Design.Services.ServiceResolver.Instance)
    {
    }

    internal SAPExpandALVHierarchicalTableViewModel(IServiceResolver serviceResolver)
    {
        _windowService = serviceResolver.Get<IWindowService>();
    }

    /// <summary>
    /// Returns the raw marked names, such as "0/CARRID", or null when there is no model item.
    /// </summary>
    public List<string> AllColumns => ModelItem?.GetValue<List<string>>(nameof(NSAPExpandALVHierarchicalTable.AllColumns));

    public List<string> ColumnsLevel0
    {
        get => _columnsLevel0;
        private set
        {
            _columnsLevel0 = value;
            OnPropertyChanged(nameof(ColumnsLevel0));
        }
    }

    public List<string> ColumnsLevel1
    {
        get => _columnsLevel1;
        private set
        {
            _columnsLevel1 = value;
            OnPropertyChanged(nameof(ColumnsLevel1));
        }
    }

    public bool SelectLevel1
    {
        get
        {
            // The first read derives the value from FocusedColumn and caches it. Later reads
            // return the cache until the setter or UpdateSelectLevel1Availability replaces it.
            _selectLevel1 ??= GetLevel1Availability();
            return _selectLevel1.Value;
        }
        set
        {
            _selectLevel1 = value;
            OnPropertyChanged(nameof(SelectLevel1));
        }
    }

    /// <summary>
    /// Detaches from the previous preview before attaching to the new one, so only one preview
    /// drives this view model. Passing null only detaches.
    /// </summary>
    internal void Connect(IBaseTargetPreviewViewModel targetPreviewViewModel)
    {
        if (_targetPreviewViewModel != null)
        {
            _targetPreviewViewModel.TargetIndicated -= TargetPreviewViewModelTargetIndicated;
        }

        _targetPreviewViewModel = targetPreviewViewModel;

        if (_targetPreviewViewModel != null)
        {
            _targetPreviewViewModel.TargetIndicated += TargetPreviewViewModelTargetIndicated;
        }
    }

    protected override void OnModelItemChanged()
    {
        base.OnModelItemChanged();

        if (ModelItem == null)
        {
            return;
        }

        UpdateColumnsFromModelItem();
    }

    /// <summary>
    /// Only two properties are handled. A FocusedColumn change re-derives level availability, and
    /// an AllColumns change refreshes the split lists.
    /// </summary>
    protected override void ModelItemOnPropertyChanged(object sender, PropertyChangedEventArgs e)
    {
        switch (e.PropertyName)
        {
            case nameof(NSAPExpandALVHierarchicalTable.FocusedColumn):
                UpdateSelectLevel1Availability();
                break;
            case nameof(NSAPExpandALVHierarchicalTable.AllColumns):
                UpdateColumnsFromModelItem();
                break;
        }
    }

    private static string StripLevelMarker(string s)
    {
        // Remove api prefix, e.g. 0/COLUMN1 -> COLUMN1
        if(s.Length < 2)
        {
            return s;
        }
        
        return s[2..];
    }
    
    private void UpdateModelItemFromTarget(string[] columns0, string[] columns1, string focusedColumn, string[] hintColumns, string[] hintValues)
    {
        // Keeps the level markers, with level-0 columns first and then level-1 columns.
        var allColumns = new List<string>(columns0.Length + columns1.Length);
        allColumns.AddRange(columns0);
        allColumns.AddRange(columns1);

        // All writes go through one editing scope, so Complete commits them together.
        using (var modelEdit = ModelItem.BeginEdit())
        {
            ModelItem.SetValue(nameof(NSAPExpandALVHierarchicalTable.AllColumns), allColumns);
            // FocusedColumn format: {level}/{colName}, e.g. 0/CARRID
            ModelItem.SetInArgumentValue(nameof(NSAPExpandALVHierarchicalTable.FocusedColumn), focusedColumn);
            // Hint names lose their level marker, but hint values are stored exactly as given.
            var hintColumnNames = hintColumns.Select(StripLevelMarker).ToArray();
            // Hints are written only when names and values pair up. Two names with two values fill
            // both levels, and one with one fills level 0 only. Two names with one value write
            // nothing, so the earlier hint properties stay as they were.
            if (hintColumns.Length > 0 && hintColumns.Length == hintValues.Length)
            {
                ModelItem.SetInArgumentValue(nameof(NSAPExpandALVHierarchicalTable.ColumnNameLevel0), hintColumnNames[0]);
                ModelItem.SetInArgumentValue(nameof(NSAPExpandALVHierarchicalTable.ColumnValueLevel0), hintValues[0]);
                if (hintColumns.Length > 1)
                {
                    ModelItem.SetInArgumentValue(nameof(NSAPExpandALVHierarchicalTable.ColumnNameLevel1), hintColumnNames[1]); 
                    ModelItem.SetInArgumentValue(nameof(NSAPExpandALVHierarchicalTable.ColumnValueLevel1), hintValues[1]);
                }
            }
            modelEdit.Complete();
        }
    }

    private void UpdateColumnsFromModelItem()
    {
        // If the current value is not this activity type, the lists keep their previous contents.
        if (ModelItem.GetCurrentValue() is not NSAPExpandALVHierarchicalTable t)
        {
            return;
        }

        // AllColumns is computed from the model item, so the view is told to re-read it.
        OnPropertyChanged(nameof(AllColumns));

        var columns = t.AllColumns;

        // For example, ["0/CARRID","1/CONNID"] gives ["CARRID"] and ["CONNID"]. Names with neither
        // marker end up in neither list, and a null AllColumns makes both lists null.
        ColumnsLevel0 = columns?.Where(c => c.StartsWith(LEVEL_0)).Select(StripLevelMarker).ToList();
        ColumnsLevel1 = columns?.Where(c => c.StartsWith(LEVEL_1)).Select(StripLevelMarker).ToList();
    }
    
    private void TargetPreviewViewModelTargetIndicated(object sender, TargetIndicatedEventArgs e)
    {
        // Node info that is null or of another kind shows an error and changes nothing.
        if (e.TargetDescriptorElement.TableNodeInfo is not SAPALVHierarchicalTableNodeInfo info)
        {
            _windowService.ShowError(UiPath.UIAutomationNext.Properties.UiPath_UIAutomationNext.SAPCouldNotGetALVTableNodeInfo);
            return;
        }

        var (focusedColumn, columns0, columns1, hintColumns, hintValues) = info;
        // The tuple order differs from the parameter order here. Column arrays come first in the
        // call, and the focused column comes first in the tuple.
        UpdateModelItemFromTarget(columns0, columns1, focusedColumn, hintColumns, hintValues);
    }

    /// <summary>
    /// Returns true only when the FocusedColumn argument can be read and starts with "1", as in
    /// "1/CONNID". An unreadable or null value gives false.
    /// </summary>
    private bool GetLevel1Availability() => 
        ModelItem.TryGetInArgumentValue<string>(nameof(NSAPExpandALVHierarchicalTable.FocusedColumn), out var focusedColumn) 
        && focusedColumn?.StartsWith("1") == true;

    private void UpdateSelectLevel1Availability()
    {
        // Setting through the property raises PropertyChanged and refreshes the cache before the
        // value is mirrored into the model item's SelectLevel1.
        SelectLevel1 = GetLevel1Availability();
        ModelItem.SetValue(nameof(NSAPExpandALVHierarchicalTable.SelectLevel1), SelectLevel1);
    }
}
