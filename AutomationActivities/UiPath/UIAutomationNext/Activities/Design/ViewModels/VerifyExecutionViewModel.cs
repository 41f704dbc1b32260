/*
 * View model for the verification part of an activity: ModelItem is the verification options and
 * ModelItem.Parent is the owning activity. UpdateState recomputes the bound display properties
 * (label, action text, static text, actionability and indicate visibility) whenever the model item
 * changes. When the parent is a Type Into activity, a handler on the parent also reruns
 * UpdateState when its text properties change. With no target, a Type Into verification shows a
 * summary of the typed text instead of the target. The context menu gains a Remove Verification
 * entry, and loose mode is read from and written to the item's IsLoose property.
 */
using System;
using System.Activities;
using System.ComponentModel;
using System.Linq;
using System.Security;
using System.Collections.Generic;
using System.Activities.Expressions;
using System.Activities.Presentation.Model;
using UiPath.UIAutomationNext.Contracts;
using UiPath.UIAutomationNext.Enums;
using UiPath.UIAutomationNext.Extensions;
using UiPath.UIAutomationNext.Models;
using UiPath.UIAutomationNext.Activities.Design.Services;
using UiPath.UIAutomationNext.Activities.Design.Extensions;
using UiPath.UIAutomationNext.Activities.Design.Services.Contracts;
using UiPath.UIAutomationNext.Properties;
using UiPath.UIAutomationNext.Activities.Design.ViewModels.Contracts;
using UiPath.UIAutomationNext.Activities.Extensions;
using ListExtensions = System.Collections.Generic.ListExtensions;

namespace UiPath.UIAutomationNext.Activities.Design.ViewModels
{
    internal class VerifyExecutionViewModel : TargetPreviewViewModel, IVerifyExecutionViewModel
    {
        private readonly IStudioService _studioService;
        private readonly IStudioLegacyPropertiesPanelService _studioLegacyPropertiesPanelService;
        private bool _isIndicateOnScreenVisible;
        private string _toVerifyLabel;
        private string _verifyAction;
        private bool _isActionable;
        private string _staticText;

        public VerifyExecutionViewModel()
            : this(ServiceResolver.Instance)
        {
        }

        public VerifyExecutionViewModel(IServiceResolver resolver)
            : base(resolver)
        {
            // Tells the base class which model item property holds the target;
            // ModelItemPropertyChanged checks the same name to force a refresh.
            TargetPropertyName = "Target";
            _studioService = resolver.Get<IStudioService>();
            _studioLegacyPropertiesPanelService = resolver.Get<IStudioLegacyPropertiesPanelService>();
        }

        protected override bool DisableMenuItemsShortcuts => true;

        public bool IsIndicateOnScreenVisible
        {
            get => _isIndicateOnScreenVisible;
            set => SetIfChanged(value, ref _isIndicateOnScreenVisible);
        }

        public bool IsActionable
        {
            get => _isActionable;
            set => SetIfChanged(value, ref _isActionable);
        }

        public string ToVerifyLabel
        {
            get => _toVerifyLabel;
            set => SetIfChanged(value, ref _toVerifyLabel);
        }

        public string VerifyAction
        {
            get => _verifyAction;
            set => SetIfChanged(value, ref _verifyAction);
        }

        public string StaticText
        {
            get => _staticText;
            set => SetIfChanged(value, ref _staticText);
        }

        protected override void OnModelItemUpdated()
        {
            base.OnModelItemUpdated();
            UpdateState();
            
            if (this.IsTypeInto(ModelItem))
            {
                ModelItem.Parent.PropertyChanged -= TypeIntoParentPropertyChanged; // unsubscribe to be sure that there is no duplicate subscription
                ModelItem.Parent.PropertyChanged += TypeIntoParentPropertyChanged;
            }
        }

        /// <summary>
        /// Only these parent properties feed GetExpectedText, so other parent changes do not
        /// recompute the state.
        /// </summary>
        private void TypeIntoParentPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            switch (e.PropertyName)
            {
                case "Text":
                case "IsPassword":
                case "SecureText":
                    UpdateState();
                    break;
            }
        }

        protected override void ModelItemPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            base.ModelItemPropertyChanged(sender, e);
            UpdateState();
        
            // A new target also forces the properties view to refresh, on top of the state update
            // above.
            if (e.PropertyName == "Target")
            {
                ForceVerifyElementRefresh();
            }
        }

        protected override void UpdateDisplayName(ITargetAnchorable previousTarget, ITargetAnchorable newTarget)
        {
            this.UpdateDisplayName(ModelItem, previousTarget, newTarget);
        }

        protected override bool CanExecuteShowInformativeScreenshot()
        {
            // The typed-text state sets IsActionable to false, which disables the informative
            // screenshot command.
            return IsActionable;
        }

        protected override IEnumerable<IContextMenuItemViewModel> GetMenuItems()
        {
            var baseMenuItems = base.GetMenuItems().ToList();
            // The new item goes just before Remove Informative Screenshot. For example, [A,
            // RemoveScreenshot, B] gives index 1 and becomes [A, RemoveVerification,
            // RemoveScreenshot, B]. When that item is absent, the -1 index is changed to 0 and the
            // new item goes first.
            var removeScreenshotMenuItemIndex = ListExtensions
                .IndexOf(
                    baseMenuItems,
                    i => i is ContextMenuItemViewModel contextMenuItemViewModel &&
                         contextMenuItemViewModel.Command == RemoveInformativeScreenshotCommand);

            if (removeScreenshotMenuItemIndex == -1)
            {
                removeScreenshotMenuItemIndex = 0;
            }

            baseMenuItems.Insert(removeScreenshotMenuItemIndex,
                new ContextMenuItemViewModel(UiPath_UIAutomationNext.TargetMenuRemoveVerification,
                    RemoveVerificationCommand));

            return baseMenuItems;
        }

        public override SelectionActivityType GetActivityType()
        {
            // A missing parent or item type falls back to the enum's default value. A
            // VerifyExecution parent is reported as OpenBrowser; every other type passes through
            // unchanged.
            var activityType = ModelItem.Parent?.ItemType?.ToSelectionActivityType() ?? default;
            return activityType switch
            {
                SelectionActivityType.VerifyExecution => SelectionActivityType.OpenBrowser,
                _ => activityType
            };
        }

        protected override void RemoveVerificationInternal()
        {
            // Verification is removed by clearing the parent's VerifyOptions, not by changing this
            // item.
            ModelItem.Parent.SetValue("VerifyOptions", null);
        }

        protected override bool IsLooseIndicationAvailable()
        {
            return true;
        }

        protected override bool IsLooseTarget(ITargetAnchorable target)
        {
            // The target argument is ignored; loose mode is a flag on this model item.
            return ModelItem.GetValue<bool>("IsLoose");
        }

        protected override void UpdateLooseMode(bool isLoose)
        {
            ModelItem.SetValue("IsLoose", isLoose);
        }

        private void ForceVerifyElementRefresh()
        {
            // The parent's ForceRefreshView value is toggled only when the legacy panel refresh
            // returns false and Studio reports the property panel as refreshable.
            if (!_studioLegacyPropertiesPanelService.RefreshPropertiesPanel(ModelItem) && _studioService.IsPropertyPanelRefreshable)
            {
                ModelItem.Parent.ToggleValue("ForceRefreshView");
            }
        }
        
        private void UpdateState()
        {
            // A Type Into parent without a target shows what is typed instead of a target, and
            // returns early so the target-based values below are not applied.
            if (this.IsTypeInto(ModelItem) && Target == null)
            {
                UpdateTypeIntoState();
                return;
            }
            
            StaticText = null;
            IsIndicateOnScreenVisible = Target == null;
            ToVerifyLabel = GetTargetName();
            // Shows the lower-cased display name of the options' Mode. It is null when the current
            // value is not a VerifyExecutionOptions.
            VerifyAction = (ModelItem?.GetCurrentValue() as VerifyExecutionOptions)?.Mode.GetDisplayName()?.ToLowerInvariant();
            IsActionable = true;
            SetObjectIsLinkedIconVisibility(true);
        }

        private void UpdateTypeIntoState()
        {
            // StudioX always shows a fixed static text and never inspects the typed text.
            if (_studioService.IsStudioX)
            {
                StaticText = UiPath_UIAutomationNext.VerifyExecutionTextIsTyped;
            }
            else
            {
                var text = GetExpectedText();
                var displayName = ModelItem.GetDisplayName();

                // A non-blank display name on this item takes precedence over the text derived
                // from the activity.
                if (!string.IsNullOrWhiteSpace(displayName))
                {
                    text = displayName;
                }

                // A whitespace-only text such as "  " passes this check, so GetValueOrFallback
                // replaces it with the default display name. A null or empty text instead shows
                // the empty-text message with no label.
                if (!string.IsNullOrEmpty(text))
                {
                    ToVerifyLabel = GetValueOrFallback(text, UiPath_UIAutomationNext.VerifyExecutionTypeIntoDefaultDiplayName);
                    VerifyAction = UiPath_UIAutomationNext.VerifyExecutionTyped;
                    StaticText = null;
                }
                else
                {
                    ToVerifyLabel = null;
                    VerifyAction = UiPath_UIAutomationNext.VerifyExecutionTyped;
                    StaticText = UiPath_UIAutomationNext.VerifyExecutionTextIsEmpty;
                }
            }

            // Every typed-text state turns off indicate-on-screen, actionability and the
            // linked-object icon, whichever branch ran above.
            IsIndicateOnScreenVisible = false;
            IsActionable = false;
            SetObjectIsLinkedIconVisibility(false);
        }

        private string GetTargetName()
        {
            var displayName = ModelItem?.GetDisplayName();
            // A blank display name on the model item falls back to a name built from the model
            // item and the target.
            if (string.IsNullOrWhiteSpace(displayName))
            {
                displayName = this.GetDisplayName(ModelItem, Target);
            }

            return displayName;
        }

        private string GetExpectedText()
        {
            // Sources are checked in order: this item's ExpectedText, then the parent's
            // SecureText, then the parent's Text. The first one whose expression can be displayed
            // wins, and null means none matched.
            if (ModelItem?.Properties["ExpectedText"]?.ComputedValue is InArgument<string> expectedType &&
                TryGetDisplayValue(expectedType, out var expectedTypeText))
            {
                return expectedTypeText;
            }

            if (ModelItem?.Parent?.Properties["SecureText"]?.ComputedValue is InArgument<SecureString> secure &&
                TryGetDisplayValue(secure, out var secureText))
            {
                return RemoveSpecialKeys(secureText);
            }

            if (ModelItem?.Parent?.Properties["Text"]?.ComputedValue is InArgument<string> text &&
                TryGetDisplayValue(text, out var inputText))
            {
                // When IsPassword is set, the default display name replaces the typed text so that
                // text is never shown.
                if (ModelItem?.Parent?.GetValue<bool>("IsPassword") ?? false)
                {
                    return UiPath_UIAutomationNext.VerifyExecutionTypeIntoDefaultDiplayName;
                }

                return RemoveSpecialKeys(inputText);
            }

            return null;
        }

        private static string GetValueOrFallback(string value, string fallback)
        {
            if (!string.IsNullOrWhiteSpace(value))
            {
                return value;
            }

            return fallback;
        }

        private static bool TryGetDisplayValue(InArgument inArgument, out string displayValue)
        {
            // A literal yields its value, and a text expression yields its source text, such as a
            // variable name. Any other expression cannot be displayed and returns false.
            if (inArgument.Expression is Literal<string> literalValue)
            {
                displayValue = literalValue.Value;
                return true;
            }

            if (inArgument.Expression is ITextExpression activity)
            {
                displayValue = activity.ExpressionText;
                return true;
            }

            displayValue = default;
            return false;
        }

        internal static string RemoveSpecialKeys(string input)
        {
            // Null or whitespace input is returned as is. Otherwise the input is split by
            // SpecialKeyHelper and only its plain text parts are kept, and a null split result
            // gives null.
            if (string.IsNullOrWhiteSpace(input))
            {
                return input;
            }

            return SpecialKeyHelper.Split(input)?.TextOnly();
        }
    }
}
