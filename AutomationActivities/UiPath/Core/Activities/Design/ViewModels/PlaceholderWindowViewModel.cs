/*
 * Backs a placeholder picker window with a filterable view over a snapshot of the given
 * placeholders. Setting FilterText refreshes the view, and the filter keeps items whose name or
 * value text contains the filter text, ignoring case.
 */
using System.Activities.Presentation.Model;
using System.Linq;
using System.Collections.Generic;
using UiPath.UIAutomationCore.UiExplorer;
using System.ComponentModel;
using System.Windows.Data;
namespace UiPath.Core.Activities.Design.ViewModels
{
    public class PlaceholderWindowViewModel
    {
        private string _filterText;
        private readonly CollectionViewSource _variablesCollection;
        public PlaceholderWindowViewModel(IEnumerable<InternalPlaceholder> variables, bool isVariable)
        {
            // ToList takes a snapshot, so later changes to the caller's sequence don't show in the
            // view.
            _variablesCollection = new CollectionViewSource { Source = variables.ToList() };
            _variablesCollection.Filter += VariablesCollectionFilter;
            IsVariable = isVariable;
        }
        public bool IsVariable { get; }
        public event PropertyChangedEventHandler PropertyChanged;
        public ICollectionView SourceCollection => _variablesCollection.View;
        public string FilterText
        {
            get => _filterText;
            set
            {
                _filterText = value;
                // Refresh re-runs VariablesCollectionFilter over every item using the new text.
                _variablesCollection.View.Refresh();
                RaisePropertyChanged(nameof(FilterText));
            }
        }
        public void RaisePropertyChanged(string propertyName)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
        private void VariablesCollectionFilter(object sender, FilterEventArgs e)
        {
            // A null or empty filter shows every item.
            if (string.IsNullOrEmpty(FilterText))
            {
                e.Accepted = true;
            }
            else
            {
                e.Accepted = e.Item is InternalPlaceholder item && (item.Name.IndexOf(FilterText, System.StringComparison.OrdinalIgnoreCase) > -1 || (item.Value != null && item.Value.ToString().IndexOf(FilterText, System.StringComparison.OrdinalIgnoreCase) > -1));
            }
        }
    }
}
