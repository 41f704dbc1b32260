/*
 * A designer view model for the read-statusbar activity that supplies a default Target when no
 * input UI element is given. It runs when the model item is loaded and whenever InUiElement
 * changes. It asks the design-time find service for the enclosing application's selector and
 * builds a scoped target from it and its embedded SAP selector. Each time these conditions hold,
 * the current Target is replaced.
 */
using System.Activities;
using System.ComponentModel;
using UiPath.UIAutomationNext.Activities.Design.Extensions;
using UiPath.UIAutomationNext.Activities.Design.Properties;
using UiPath.UIAutomationNext.Activities.Design.Services;
using UiPath.UIAutomationNext.Activities.Design.Services.Contracts;
using UiPath.UIAutomationNext.Activities.Design.ViewModels.Contracts;
using UiPath.UIAutomationNext.Enums;
using UiPath.UIAutomationNext.Contracts;

namespace UiPath.UIAutomationNext.Activities.Design.ViewModels.SAP;

internal class SAPReadStatusbarViewModel : ActivityViewModel
{
    private readonly IDesignTimeTargetFindService _designTimeTargetFindService;
    private readonly ISelectorService _selectorService;

    public SAPReadStatusbarViewModel() : this(ServiceResolver.Instance)
    {
    }

    internal SAPReadStatusbarViewModel(IServiceResolver serviceResolver) : base(serviceResolver)
    {
        _designTimeTargetFindService = serviceResolver.Get<IDesignTimeTargetFindService>();
        _selectorService = serviceResolver.Get<ISelectorService>();
    }

    protected override void OnModelItemChanged()
    {
        base.OnModelItemChanged();
        UpdateTargetIfNeeded();
    }

    protected override void ModelItemOnPropertyChanged(object sender, PropertyChangedEventArgs e)
    {
        base.ModelItemOnPropertyChanged(sender, e);

        if (e.PropertyName == nameof(NSAPReadStatusbar.InUiElement))
        {
            UpdateTargetIfNeeded();
        }
    }

    private void UpdateTargetIfNeeded()
    {
        var uiElement = ModelItem.GetValue<InArgument<UiPath.Core.UiElement>>(nameof(NSAPReadStatusbar.InUiElement));
        // An element supplied as input takes precedence, so the target is left alone.
        if (uiElement != null)
        {
            return;
        }

        var scopeSelector = _designTimeTargetFindService.GetTargetApp(ModelItem)?.Selector;

        // With no enclosing app or no selector there is nothing to build, and Target keeps its
        // value.
        if (string.IsNullOrEmpty(scopeSelector))
        {
            return;
        }

        // The scope selector goes in as given, and the full selector is the SAP embedded selector
        // derived from that same scope selector.
        var newTarget = new TargetAnchorable
        {
            SearchSteps = TargetSearchSteps.Scoped,
            ScopeSelectorArgument = scopeSelector,
            FullSelectorArgument = _selectorService.GetSAPEmbeddedSelector(scopeSelector).ToInArgument()
        };

        ModelItem.SetValue(nameof(NSAPReadStatusbar.Target), newTarget);
    }
}
