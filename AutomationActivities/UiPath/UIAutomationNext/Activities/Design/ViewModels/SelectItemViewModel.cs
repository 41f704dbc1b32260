using System.Collections.Generic;
using UiPath.UIAutomationNext.Activities.Design.Services.Contracts;
using UiPath.UIAutomationNext.Contracts;

namespace UiPath.UIAutomationNext.Activities.Design.ViewModels;

/// <summary>
/// View model of the Select Item designers: the items read from the target, and a hook that
/// subclasses follow when they change.
/// </summary>
internal class SelectItemViewModel : ActivityViewModel
{
    private IEnumerable<string> _updatedItemsSource;

    public SelectItemViewModel(IServiceResolver serviceResolver) : base(serviceResolver)
    {
        DesignTimeTargetFindService = serviceResolver.Get<IDesignTimeTargetFindService>();
    }

    protected IDesignTimeTargetFindService DesignTimeTargetFindService { get; }

    public IEnumerable<string> UpdatedItemsSource
    {
        get => _updatedItemsSource;
        set
        {
            if (SetIfChanged(value, ref _updatedItemsSource))
                UpdatedItemsSourceChanged();
        }
    }

    protected virtual void UpdatedItemsSourceChanged()
    {
    }
}
