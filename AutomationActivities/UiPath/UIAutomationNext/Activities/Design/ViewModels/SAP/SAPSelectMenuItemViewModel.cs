/*
 * Builds a design-time target for the SAP menu-item selection activity when no input UI element is
 * bound. When the base class refreshes its items source, or when the InUiElement property changes,
 * the same check runs. It reads the selector of the target application that
 * DesignTimeTargetFindService finds for the model item. From that selector it builds a
 * selector-only TargetAnchorable and writes it to the Target property.
 */
using System.Activities;
using System.ComponentModel;
using UiPath.Core;
using UiPath.UIAutomationNext.Activities.Design.Extensions;
using UiPath.UIAutomationNext.Activities.Design.Services;
using UiPath.UIAutomationNext.Enums;
using UiPath.UIAutomationNext.Contracts;

namespace UiPath.UIAutomationNext.Activities.Design.ViewModels.SAP
{
    /// <inheritdoc />
    internal class SAPSelectMenuItemViewModel : SelectItemViewModel
    {
        /// <summary>
        /// Resolved once in the constructor; used only to turn the application selector into the
        /// embedded SAP selector.
        /// </summary>
        private readonly ISelectorService _selectorService;

        public SAPSelectMenuItemViewModel() : this(ServiceResolver.Instance) { }
        
        /// <summary>
        /// Designer injection constructor
        /// </summary>
        /// <param name="serviceResolver">Service used to resolve service</param>
        internal SAPSelectMenuItemViewModel(IServiceResolver serviceResolver) : base(serviceResolver)
        {
            _selectorService = serviceResolver.Get<ISelectorService>();
        }

        /// <inheritdoc />
        protected override void UpdatedItemsSourceChanged()
        {
            base.UpdatedItemsSourceChanged();
            UpdateTargetIfNeeded();
        }

        /// <inheritdoc />
        protected override void ModelItemOnPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            base.ModelItemOnPropertyChanged(sender, e);

            // Clearing InUiElement also lands here, so removing the bound element regenerates a
            // target from the application selector.
            if (e.PropertyName == "InUiElement")
            {
                UpdateTargetIfNeeded(); 
            }
        }

        /// <summary>
        /// Try to create a target based on the current application selector and assign it to the Target property 
        /// </summary>
        private void UpdateTargetIfNeeded()
        {
            var inUiElement = ModelItem.GetValue<InArgument<UiElement>>("InUiElement");
            // A bound InUiElement argument supplies the element at run time, so the existing
            // Target is left untouched.
            if (inUiElement != null)
            {
                return;
            }

            var selector = DesignTimeTargetFindService.GetTargetApp(ModelItem)?.Selector;
            // No target application, or one with an empty selector, leaves the model unchanged.
            if (string.IsNullOrEmpty(selector))
            {
                return;
            }

            // The application selector serves as the scope, and its SAP embedded form becomes the
            // full selector. Search is limited to the selector step.
            var target = new TargetAnchorable
            {
                SearchSteps = TargetSearchSteps.Selector,
                ScopeSelectorArgument = selector,
                FullSelectorArgument = _selectorService.GetSAPEmbeddedSelector(selector).ToInArgument(),
            };

            // Replaces any Target already on the model item; no comparison with the previous value
            // is made.
            ModelItem.SetValue("Target", target);
        }
    }
}
