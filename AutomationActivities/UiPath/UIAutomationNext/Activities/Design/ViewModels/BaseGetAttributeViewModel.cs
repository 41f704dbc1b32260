using System.Linq;
using System.ComponentModel;
using System.Activities;
using System.Activities.Presentation.Model;
using System.Collections.Generic;
using System.Drawing;
using System.Threading.Tasks;
using System.Windows;
using System;
using UiPath.Shared.Activities.Design.Models;
using UiPath.UIAutomationNext.Activities.Design.Extensions;
using UiPath.UIAutomationNext.Activities.Design.Models;
using UiPath.UIAutomationNext.Activities.Design.Services.Contracts;
using UiPath.UIAutomationNext.Activities.Design.ViewModels.Contracts;
using UiPath.UIAutomationNext.Contracts;
using UiPath.UIAutomationNext.Enums;
using UiPath.UIAutomationNext.Logger;
using UiPath.UIAutomationNext.Models;
using UiPath.UIAutomationNext.Properties;
using UiPath.UIAutomationCore.Services.Contracts;

namespace UiPath.UIAutomationNext.Activities.Design.ViewModels
{
    internal abstract class BaseGetAttributeViewModel : ActivityViewModel
    {
        #region Services
        private readonly IDriverService _driverService;

        private readonly IDriverAsyncService _driverAsyncService;

        private readonly IWindowService _windowService;
        
        private readonly IDesignTimeTargetFindService _targetFindService;

        private readonly IStudioWindowService _studioWindowService;

        private readonly IUIATelemetryService _telemetryService;
        
        #endregion

        #region Fields

        private IUiNodeX _uiNode;

        /// <summary>
        /// Node whose attributes are currently held in Attributes, compared by reference to skip
        /// repeated automatic reads.
        /// </summary>
        private IUiNodeX _cachedAttributesNode;

        /// <summary>
        /// Gates refreshes that the user did not start; starts as true and is set again by each
        /// indicated node.
        /// </summary>
        private bool _allowAutomaticAttributesRefresh;

        private IEnumerable<SearchableComboBoxItem> _attributes;

        protected abstract IEnumerable<SearchableComboBoxItem> GetDefaultAttributes();

        #endregion

        #region Properties

        public virtual bool RefreshInProgress { get; set; }

        /// <summary>
        /// TargetPreviewViewModel that works together with this BaseGetAttribute so that blue rectangles will
        /// be displayed when the mouse hovers above the target.
        /// </summary>
        protected IBaseTargetPreviewViewModel TargetPreviewViewModel { get; private set; }

        /// <summary>
        /// Protected logger, to allow writing logs to the Output window
        /// </summary>
        protected IBaseLogger Logger { get; }

        protected BaseGetAttributeViewModel(
            IDriverService driverService,
            IDriverAsyncService driverAsyncService,
            IWindowService windowService,
            IDesignTimeTargetFindService targetFindService, 
            IStudioWindowService studioWindowService,
            IUIATelemetryService telemetryService,
            IBaseLogger logger)
        {
            _driverService = driverService;
            _driverAsyncService = driverAsyncService;
            _windowService = windowService;
            _targetFindService = targetFindService;
            _studioWindowService = studioWindowService;
            _telemetryService = telemetryService;
            _allowAutomaticAttributesRefresh = true;
            Logger = logger;
        }

        /// <summary>
        /// Connect the views model and events of the derived class to the view model and events of the parent class.
        /// </summary>
        /// <param name="targetPreviewViewModel">The target targetPreviewViewModel</param>
        public void Connect(IBaseTargetPreviewViewModel targetPreviewViewModel)
        {
            TargetPreviewViewModel = targetPreviewViewModel;
            TargetPreviewViewModel.TargetIndicated += OnTargetIndicated;
        }
        
        /// <summary>
        /// List of attributes shown in the UI for general approach (without attribute being set). If a select-item is targeted,
        /// attributes are specific to such item.
        /// </summary>
        public IEnumerable<SearchableComboBoxItem> Attributes
        {
            get => _attributes;
            protected set => SetIfChanged(value, ref _attributes);
        }

        /// <summary>
        /// Currently selected attribute
        /// </summary>
        public SearchableComboBoxItem SelectedAttribute
        {
            // The chosen attribute is stored only in the model's Attribute argument; reading this
            // property always returns null.
            get => null;
            set
            {
                if (value == null)
                    return;

                ModelItem.SetValue("Attribute", InArgument<string>.FromValue(value.Name));
            }
        }
        #endregion

        #region Methods

        /// <summary>
        /// Refreshes the attributes from the live node of the target.
        /// Returns immediately while an attribute refresh is already in progress.
        /// </summary>
        public virtual async Task RefreshAttributesAsync(bool isTriggeredByUser)
        {
            if (RefreshInProgress)
                return;

            if (!HasTarget)
                return;

            if (!isTriggeredByUser && !_allowAutomaticAttributesRefresh)
                return;

            // Cleared before the first await and whatever the outcome, so an automatic refresh
            // runs at most once per indicated target, even if it finds nothing. Only a non-null
            // indicated node or InvalidateCachedNodes turns it back on; a user-triggered refresh
            // ignores it.
            _allowAutomaticAttributesRefresh = false;
            // Set before any await, so a second call on the UI thread already sees the flag and
            // returns.
            RefreshInProgress = true;
            try
            {
                var node = await GetLiveNodeAsync(isTriggeredByUser);
                if (node == null)
                {
                    // An automatic refresh that finds no node fails silently; only a
                    // user-triggered one shows a message.
                    if (isTriggeredByUser)
                        ShowError(UiPath_UIAutomationNext.UnableToRefreshAttributes);

                    return;
                }

                //The attributes of this node are already cached - don't refresh anything unless the user asked for it
                if (_cachedAttributesNode == node && !isTriggeredByUser)
                    return;

                Attributes = await GetAllAttributesAsync(node);

                _cachedAttributesNode = node;
            }
            finally
            {
                // Cleared even when finding or reading throws, so later refreshes are not blocked
                // for good.
                RefreshInProgress = false;
            }
        }

        /// <summary>
        /// Property indicating if a target exists
        /// </summary>
        protected bool HasTarget => ModelItem?.Properties["Target"]?.ComputedValue != null;

        /// <summary>
        /// Method called when the ModelItem of the parent class has changed - makes sure to update the UI.
        /// </summary>
        protected override void OnModelItemChanged()
        {
            base.OnModelItemChanged();
            // A new model item may have no target, so the default attribute list is restored
            // straight away.
            OnTargetChanged();
        }

        /// <summary>
        /// Handles changes in the underlying model and update the UI accordingly.
        /// </summary>
        /// <param name="sender">The object that triggered the event.</param>
        /// <param name="e">Property that was changed</param>
        protected override void ModelItemOnPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            base.ModelItemOnPropertyChanged(sender, e);

            switch (e.PropertyName)
            {
                case "Target":
                    OnTargetChanged();
                    break;
                case "Attribute":
                    ModelItem.TryGetInArgumentValue("Attribute", out string attr);
                    OnAttributeChanged(attr);
                    break;
            }
        }

        /// <summary>
        /// Shows an error when the attribute is not supported by a computer vision target.
        /// </summary>
        /// <param name="attribute"></param>
        /// <param name="target"></param>
        protected void ValidateAttributeForTarget(string attribute, TargetAnchorable target)
        {
            // With no attribute or no target, nothing is checked and no error is shown.
            if (attribute == null || target == null)
                return;

            // Computer vision targets accept only Checked, compared ignoring case; any other
            // attribute shows an error.
            if (target.TargetType == TargetType.ComputerVision &&
                !attribute.Equals(UiNodeAttribute.Checked, StringComparison.OrdinalIgnoreCase))
            {
                ShowError(UiPath_UIAutomationNext.ComputerVisionTargetOnlySupportsChecked);
            }
        }

        /// <summary>
        /// Event handler method which will handle changes in the selected attribute name.
        /// </summary>
        /// <param name="attribute">New attribute</param>
        protected virtual void OnAttributeChanged(string attribute)
        {
            if (attribute == null)
                return;

            GetAttributeUsedValueEvent telemetryEvent = GetAttributeUsedValueEvent.From(attribute.ToString());
            // The event factory returns null for attributes it does not recognise; those are not
            // tracked.
            if (telemetryEvent != null)
            {
                _telemetryService.TrackEvent(telemetryEvent, null);
            }
        }

        /// <summary>
        /// Event handler method which will handle changes in the selected target.
        /// </summary>
        protected virtual void OnTargetChanged()
        {
            // Reset to default attributes since no target is selected
            if (!HasTarget)
                Attributes = GetDefaultAttributes();
        }

        /// <summary>
        /// Stores the indicated node and allows the next automatic attribute refresh.
        /// </summary>
        /// <param name="sender">Object that triggered the event</param>
        /// <param name="e">The new target</param>
        protected virtual void OnTargetIndicated(object sender, TargetIndicatedEventArgs e)
        {
            Logger?.Debug?.Write("Target indicated");
            _uiNode = e.UiNode;

            // A null node still overwrites the stored node but does not re-enable automatic
            // refresh.
            if (_uiNode == null)
            {
                Logger?.Debug?.Write("Target indicated but UiNode is null");
                return;
            }
            _allowAutomaticAttributesRefresh = true;
        }

        /// <summary>
        /// Returns the cached node if it is still valid, otherwise searches for the target again and returns the result.
        /// </summary>
        protected async Task<IUiNodeX> GetLiveNodeAsync(bool allowForeground)
        {
            // It's possible that something changed in the UI since the last time we found the node.
            // In that case we need to search for the target again to make sure we get an updated node.
            // If we are not refreshing the node in the background (e.g. user clicked the refresh button) we allow this method to refresh in foreground.
            Logger?.Debug?.Write("Getting live node");

            // Run through Task.Run so that any synchronous part of the validity check stays off
            // the calling thread.
            var isValid = await Task.Run(() => _driverAsyncService.IsValidAsync(_uiNode));
            if (isValid)
            {
                Logger?.Debug?.Write("Cached node is valid");
                return _uiNode;
            }
            Logger?.Debug?.Write($"Cached node is not valid - trying to find the node selectorOnly={!allowForeground}");

            // The second argument is the inverse of allowForeground, so a background refresh does
            // a selector-only search.
            var result = await _targetFindService.FindAsync(ModelItem, !allowForeground);
            // A failed search clears the stored node, so the next call searches again instead of
            // reusing a stale node.
            _uiNode = result?.UiNode;

            // Only a foreground search restores the Studio window; background searches leave it as
            // it is.
            if (allowForeground)
                _studioWindowService.Restore();

            return _uiNode;
        }

        /// <summary>
        /// Forgets both nodes, so the next refresh searches for the target again and reloads the
        /// attributes, even when it is automatic.
        /// </summary>
        protected void InvalidateCachedNodes()
        {
            _uiNode = null;
            _cachedAttributesNode = null;
            _allowAutomaticAttributesRefresh = true;
        }

        #endregion

        #region Helpers
        /// <summary>
        /// Gets all the attributes for the Node provided. Be aware that some properties are based on other properties - this method
        /// always returns all the properties, regardless if they hold valid values or not.
        /// </summary>
        private async Task<IEnumerable<SearchableComboBoxItem>> GetAllAttributesAsync(IUiNodeX node)
        {
            var attributes = (await _driverAsyncService.GetAttributesAsync(node)).ToList();

            // Items is added only when the driver did not report it, so it never appears twice.
            if (!attributes.Any(a => a.Attribute.Equals(UiNodeAttribute.Items, StringComparison.OrdinalIgnoreCase)))
            {
                var selectItemInfo = await _driverService.GetNativeSelectItemInfoAsync(node);
                // The property pattern also rejects a null result.
                if (selectItemInfo is { IsSelectionPossible: true })
                {
                    var itemsAttribute = new AttributeData(UiNodeAttribute.Items, selectItemInfo.Items);
                    attributes.Add(itemsAttribute);
                }
            }

            // OrderBy is stable, so attributes with the same order keep the order the driver
            // returned them in.
            return attributes
                .Select(FormatAttributeData)
                .OrderBy(e => e.Item2)
                .Select(e => e.Item1)
                .ToList();
        }

        /// <summary>
        /// Converts an AttributeData object into input models for the UI.
        /// </summary>
        public static (SearchableComboBoxItem, int) FormatAttributeData(AttributeData attributeData)
        {
            var attr = attributeData.Attribute;
            var (description, order, outputType) = AttributeDefinition.GetAttributeDefinition(attr);

            // A null value leaves valueStr null, and no branch below sets it except the Position,
            // Items and enum cases when their type checks match.
            var valueStr = attributeData.Value?.ToString().SingleSpacing();

            var descr = description ?? UiPath_UIAutomationNext.AttributeDefaultDescription;

            if (string.Equals(attr, UiNodeAttribute.WindowHandle, StringComparison.OrdinalIgnoreCase) ||
                string.Equals(attr, UiNodeAttribute.WindowStyle, StringComparison.OrdinalIgnoreCase) ||
                string.Equals(attr, UiNodeAttribute.WindowExStyle, StringComparison.OrdinalIgnoreCase))
            {
                // Values that fit in an int are shown in hex, e.g. 657930 becomes "0xA0A0A" and -1
                // becomes "0xFFFFFFFF". Values that fail to parse keep their original text.
                if (int.TryParse(valueStr, out var val))
                {
                    valueStr = "0x" + val.ToString("X");
                }
            }
            else if (string.Equals(attr, UiNodeAttribute.Position, StringComparison.OrdinalIgnoreCase))
            {
                if (attributeData.Value is Rectangle rect)
                {
                    // Right and Bottom are X + Width and Y + Height, e.g. X=10, Y=20, 100x50 gives
                    // "(10, 20) - (110, 70)".
                    valueStr = $"({rect.Left}, {rect.Top}) - ({rect.Right}, {rect.Bottom})";
                }
            }
            else if (string.Equals(attr, UiNodeAttribute.Items, StringComparison.OrdinalIgnoreCase)) // Special case to display selectitem "Items"
            {
                // Forces Items ahead of every attribute with a higher order.
                order = -1;
                if (attributeData.Value is List<string> selectedItemsValues)
                {
                    // Null entries are dropped, e.g. ["a", null, "b"] gives "{ a, b }"; an empty
                    // list gives "{  }".
                    valueStr = "{ " + string.Join(", ", selectedItemsValues
                        .Where(i => i != null)
                        .Select(i => i.ToString())
                        .ToArray()) + " }";
                }
            }
            else if (attributeData.Value is int &&
                     outputType.IsEnum &&
                     Enum.IsDefined(outputType, attributeData.Value))
            {
                valueStr = Enum.ToObject(outputType, attributeData.Value).ToString();
            }

            var attributeItem = new SearchableComboBoxItem(attr, valueStr, descr) { IsNameBold = true };

            return (attributeItem, order);
        }
        
        private void ShowError(string message)
        {
            var settings = new MessageSettings
            {
                Caption = UiPath_UIAutomationNext.ActivityNameGetAttribute,
                Icon = MessageBoxImage.Error,
                Message = message,
                Buttons = MessageBoxButton.OK
            };

            _windowService.Show(settings);
        }

        #endregion
    }
}
