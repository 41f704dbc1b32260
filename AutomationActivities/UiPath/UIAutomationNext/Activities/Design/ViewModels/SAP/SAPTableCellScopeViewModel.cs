/*
 * Holds the designer state for the SAP table cell scope activity. It mirrors the RowType value
 * between the model item and a nullable field, and it exposes two flags so the editor can show
 * either the row index input or the row selector input. After Connect attaches a target preview
 * view model, indicating a cell raises TargetIndicated. The handler fills ColumnNames, ColumnName,
 * RowIndex and RowType from the SAP cell properties. RowType is read back from the model whenever
 * the model item is replaced or its RowType property changes.
 */
using System.Collections.Generic;
using System.ComponentModel;
using UiPath.UIAutomationNext.Activities.Design.Extensions;
using UiPath.UIAutomationNext.Activities.Design.Services;
using UiPath.UIAutomationNext.Activities.Design.Services.Contracts;
using UiPath.UIAutomationNext.Activities.Design.ViewModels.Contracts;
using UiPath.UIAutomationNext.Contracts;
using System;
using System.Activities;
using System.Activities.Presentation.Model;
using UiPath.UIAutomationNext.Enums;
using UiPath.UIAutomationNext.Properties;

namespace UiPath.UIAutomationNext.Activities.Design.ViewModels.SAP
{
    internal class SAPTableCellScopeViewModel : ActivityViewModel
    {
        private readonly IWindowService _windowService;
        private readonly ISelectorService _selectorService;
        private IBaseTargetPreviewViewModel _targetPreviewViewModel;
        /// <summary>
        /// Stays null until a value is read from the model item or set by the editor.
        /// </summary>
        public NSAPTableCellScopeRowType? _rowType;

        public SAPTableCellScopeViewModel() : this(ServiceResolver.Instance) { }
        
        /// <summary>
        /// Designer injection constructor
        /// </summary>
        /// <param name="serviceResolver">Service used to resolve service</param>
        internal SAPTableCellScopeViewModel(IServiceResolver serviceResolver)
        {
            _windowService = serviceResolver.Get<IWindowService>();
            _selectorService = serviceResolver.Get<ISelectorService>();
        }

        /// <summary>
        /// Get a list of all available column names
        /// </summary>
        public IEnumerable<string> ColumnNames => ModelItem?.GetValue<IEnumerable<string>>(nameof(ColumnNames));

        public NSAPTableCellScopeRowType? RowType
        {
            get => _rowType;
            set
            {
                // A model write and flag notifications happen only when SetIfChanged reports a new
                // value. A null value is kept locally but never written to the model.
                if (SetIfChanged(value, ref _rowType))
                {
                    if (value.HasValue)
                    {
                        ModelItem.SetIfChanged(nameof(RowType), value.Value);
                    }

                    OnPropertyChanged(nameof(IsRowIndexActive));
                    OnPropertyChanged(nameof(IsRowSelectorActive));
                }
            }
        }
        /// <summary>
        /// When _rowType is null, both flags are false.
        /// </summary>
        public bool IsRowIndexActive => _rowType == NSAPTableCellScopeRowType.Index;
        public bool IsRowSelectorActive => _rowType == NSAPTableCellScopeRowType.FullSelector;


        /// <inheritdoc />
        protected override void OnModelItemChanged()
        {
            base.OnModelItemChanged();
            // ColumnNames is read from the model item on every get, so a new model item needs an
            // explicit notification.
            OnPropertyChanged(nameof(ColumnNames));
            UpdateFromModelItem();
        }

        /// <inheritdoc />
        protected override void ModelItemOnPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            base.ModelItemOnPropertyChanged(sender, e);
            
            if (e.PropertyName == nameof(RowType))
            {
                UpdateFromModelItem();
            }
        }

        /// <summary>
        /// Connect to a ViewModel that holds the preview target 
        /// </summary>
        /// <param name="targetPreviewViewModel">The ViewModel that will expose the event</param>
        internal void Connect(IBaseTargetPreviewViewModel targetPreviewViewModel)
        {
            // The previous view model is detached first, so events from it no longer update this
            // model item. Passing null only detaches.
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

        /// <summary>
        /// Handler called when the ColumnName selection is changed from the editor
        /// </summary>
        /// <param name="value"></param>
        public void ColumnSelectionChanged(string value)
        {
            // A null selection sets the argument itself to null rather than wrapping a null
            // string.
            ModelItem.SetValue("ColumnName", value != null ? new InArgument<string>(value) : null);
        }

        private void TargetPreviewViewModelTargetIndicated(object sender, TargetIndicatedEventArgs e)
        {
            var cellInfo = e.TargetDescriptorElement.SAPCellProperties;
            // Cells without SAP properties show an error and leave the model unchanged.
            if (cellInfo == null)
            {
                _windowService.ShowError(UiPath_UIAutomationNext.SAPCouldNotRetrieveCellInfo, null);
                return;
            }

            // The four writes are grouped in one editing scope and committed together by Complete.
            using (var editScope = ModelItem.BeginEdit())
            {
                ModelItem.SetValue(nameof(ColumnNames), cellInfo.AllColumnNames);
                ModelItem.SetInArgumentValue("ColumnName", cellInfo.ColumnName);
                ModelItem.SetInArgumentValue("RowIndex", cellInfo.RowNumber);
                // The indicated cell is addressed by its row number, so the row type is switched
                // to Index to match RowIndex.
                ModelItem.SetInArgumentValue(nameof(RowType), NSAPTableCellScopeRowType.Index);
                editScope.Complete();
            }
            // ModelItemOnPropertyChanged does not forward ColumnNames, so bound lists refresh only
            // through this call.
            OnPropertyChanged(nameof(ColumnNames));
        }

        /// <summary>
        /// Update other properties from the selected ModelItem
        /// </summary>
        private void UpdateFromModelItem()
        {
            // Going through the RowType setter keeps the field, the model and both flags
            // consistent. A null ModelItem yields null.
            RowType = ModelItem?.GetInArgumentValue<NSAPTableCellScopeRowType>(nameof(RowType));
        }
    }
}
