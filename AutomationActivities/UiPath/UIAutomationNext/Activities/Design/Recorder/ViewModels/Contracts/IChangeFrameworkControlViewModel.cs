/*
 * Exposes UI framework menu items alongside the current selector strategy. Through this interface
 * the strategy is read-only and changes only via SetStrategy.
 */
using System.Collections.ObjectModel;
using UiPath.UIAutomationNext.Activities.Design.Models;
using UiPath.UIAutomationNext.Contracts;
using UiPath.UIAutomationNext.Enums;

namespace UiPath.UIAutomationNext.Activities.Design.Recorder.ViewModels.Contracts
{
    internal interface IChangeFrameworkControlViewModel
    {
        ObservableCollection<UIFrameworkMenuItem> UIFrameworkMenuItems { get; }
        SelectorStrategy Strategy { get; }

        void SetStrategy(SelectorStrategy selectorStrategy);
    }
}
