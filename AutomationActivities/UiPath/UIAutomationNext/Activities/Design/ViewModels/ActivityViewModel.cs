using System.Activities.Presentation.Model;
using System.ComponentModel;
using UiPath.UIAutomationNext.Contracts;

namespace UiPath.UIAutomationNext.Activities.Design.ViewModels;

/// <summary>
/// Base of the view models of an activity's designer: it follows the changes of the activity's
/// model item, and is told when the designer gives it another one.
/// </summary>
internal abstract class ActivityViewModel : BaseViewModel
{
    private ModelItem _modelItem;

    protected ActivityViewModel()
    {
    }

    /// <summary>
    /// For the view models that take their services from the resolver they are given.
    /// </summary>
    protected ActivityViewModel(IServiceResolver serviceResolver)
    {
    }

    public ModelItem ModelItem
    {
        get => _modelItem;
        set
        {
            if (ReferenceEquals(_modelItem, value))
                return;
            if (_modelItem != null)
                _modelItem.PropertyChanged -= ModelItemOnPropertyChanged;
            _modelItem = value;
            if (_modelItem != null)
                _modelItem.PropertyChanged += ModelItemOnPropertyChanged;
            OnPropertyChanged();
            OnModelItemChanged();
        }
    }

    protected virtual void OnModelItemChanged()
    {
    }

    protected virtual void ModelItemOnPropertyChanged(object sender, PropertyChangedEventArgs e)
    {
    }

    protected override void OnDispose()
    {
        if (_modelItem != null)
            _modelItem.PropertyChanged -= ModelItemOnPropertyChanged;
    }
}
