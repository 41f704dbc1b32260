using System;
using System.Activities;
using System.Collections.Generic;
using System.ComponentModel;
using System.Threading;
using System.Threading.Tasks;
using UiPath.Shared.Activities;
using UiPath.Shared.ObjectLibrary;
using UiPath.UIAutomationNext.Activities.Attributes;
using UiPath.UIAutomationNext.Activities.Extensions;
using UiPath.UIAutomationNext.Activities.Helpers;
using UiPath.UIAutomationNext.Activities.Services.Contracts;
using UiPath.UIAutomationNext.Attributes;
using UiPath.UIAutomationNext.Contracts;
using UiPath.UIAutomationNext.Enums;
using UiPath.UIAutomationNext.Exceptions;
using UiPath.UIAutomationNext.Extensions;
using UiPath.UIAutomationNext.Models.ActivityActions;
using UiPath.UIAutomationNext.Properties;
using UiPath.UIAutomationNext.Contracts.ActivityActions;
using UiPath.UIAutomationCore.Contracts;
using Resources = UiPath.UIAutomationNext.Properties.UiPath_UIAutomationNext;

namespace UiPath.UIAutomationNext.Activities
{
    // Keyboard shortcut activity: sends one or more shortcut sequences to a found target, or to
    // the focused node or main window when no target is set, optionally verifying the result
    // afterwards.
    [RefreshProperties(RefreshProperties.Repaint)]
    [ActivityType(SelectionActivityType.KeyboardShortcut)]
#pragma warning disable CS0618 // Type or member is obsolete
    [LocalizedActivityCategory]
#pragma warning restore CS0618 // Type or member is obsolete
    [LocalizedDisplayName(nameof(Resources.ActivityNameKeyboardShortcut))]
    [LocalizedDescription(nameof(Resources.ActivityDescriptionKeyboardShortcut))]
    public class NKeyboardShortcuts : TargetWithInputMode, IVerifyExecutionActivity, IActivateBeforeActivity, ICustomTypeDescriptor
    {
        private readonly Lazy<IVerifyExecutionService> _verifyExecutionService;
        public NKeyboardShortcuts() : this(null)
        { }

        /// <summary>
        /// The resolver may be null; the public constructor passes null and the base class takes it
        /// from there.
        /// </summary>
        internal NKeyboardShortcuts(IServiceResolver serviceResolver) : base(serviceResolver)
        {
            _verifyExecutionService = CreateService<IVerifyExecutionService>(serviceResolver);

            // Defaults: activate the window first, never click before sending, and simulate or
            // fall back to window messages.
            ActivateBefore = true;
            ClickBeforeMode = NClickMode.DoNotClick;
            InteractionMode = NChildInteractionMode.SimulateOrWindowMessages;
        }

        /// <summary>
        /// Specifies if the window should be activated before performing the shortcut.
        /// </summary>
        [LocalizedCategory(nameof(Resources.CategoryOptions))]
        [LocalizedDisplayName(nameof(Resources.PropertyActivate))]
        [LocalizedDescription(nameof(Resources.PropertyActivateDescription))]
        public InArgument<bool> ActivateBefore { get; set; }

        /// <summary>
        /// Select the amount of delay between two shortcuts. This field only accepts positive values.
        /// <u><b>Default value</b></u>: <c>100</c>
        /// </summary>
        [LocalizedCategory(nameof(Resources.CategoryOptions))]
        [LocalizedDisplayName(nameof(Resources.PropertyDelayBetweenShortcuts))]
        [LocalizedDescription(nameof(Resources.PropertyDelayBetweenShortcutsDescription))]
        [NextArgumentSetting("DelayBetweenShortcuts")]
        [DefaultValue(null)]
        public InArgument<double> DelayBetweenShortcuts { get; set; }

        /// <summary>
        /// Select the amount of delay between key events of the same shortcut. This field only accepts positive values.
        /// <u><b>Default value</b></u>: <c>20</c>
        /// </summary>
        [LocalizedCategory(nameof(Resources.CategoryOptions))]
        [LocalizedDisplayName(nameof(Resources.PropertyDelayBetweenKeys))]
        [LocalizedDescription(nameof(Resources.PropertyDelayBetweenKeysDescription))]
        [NextArgumentSetting("KeyboardShortcutsDelayBetweenKeys")]
        [DefaultValue(null)]
        public InArgument<double> DelayBetweenKeys { get; set; }

        /// <summary>
        /// Specifies the modality of clicking target.
        /// </summary>
        [LocalizedCategory(nameof(Resources.CategoryOptions))]
        [LocalizedDisplayName(nameof(Resources.PropertyClickBefore))]
        [LocalizedDescription(nameof(Resources.PropertyClickBeforeDescription))]
        public InArgument<NClickMode> ClickBeforeMode { get; set; }

        /// <summary>
        /// Specifies the key combinations to be sent to the target. Use <c>{separator}</c> to specify individual shortcuts, <c>{plus}</c> to specify the plus key and <c>{space}</c> to specify the space key.
        /// Use <c>{key down}</c> and <c>{key up}</c> to simulate windows messages if instructed.
        /// e.g.:
        /// </list>
        /// 		<list type="bullet">
        /// 		<item>
        /// 		<description>
        /// 		<c>{ctrl}c</c> - click the keyboard key 'c' while the 'ctrl' key is pressed.
        /// 		</description>
        /// 		</item>
        /// 		<item>
        /// 		<description>
        /// 		<c>{enter}</c> - click the keyboard key 'Enter'.
        /// 		</description>
        /// 		</item>
        /// 		<item>
        /// 		<description>
        /// 		<c>alt{down}{tab 2}{up}</c> - switch to the second application.
        /// 		</description>
        /// 		</item>
        /// 		<item>
        /// 		<description>
        /// 		<c>{alt down}{tab}{q}{alt up}{separator}{r}</c> - shortcut sequence that switches applications using <c>alt + tab</c> keys and closes the primary application, then presses the key 'r'.
        /// 		</description>
        /// 		</item>
        /// 		</list>
        /// 	<para />
        /// <u><b>Default value</b></u>: <c>empty</c>
        /// </summary>
        [Browsable(true)]
        [LocalizedCategory(nameof(Resources.CategoryInput))]
        [LocalizedDisplayName(nameof(Resources.PropertyShortcuts))]
        [LocalizedDescription(nameof(Resources.PropertyShortcutsDescription))]
        [DefaultValue(null)]
        public InArgument<string> ShortcutsArgument { get; set; }

        /// <summary>
        /// Specifies the key combinations to be sent to the target. Use <c>{separator}</c> to specify individual shortcuts, <c>{plus}</c> to specify the plus key and <c>{space}</c> to specify the space key.
        /// Use <c>{key down}</c> and <c>{key up}</c> to simulate windows messages if instructed.
        /// e.g.:
        /// </summary>
        [Browsable(true)]
        [LocalizedCategory(nameof(Resources.CategoryInput))]
        [LocalizedDisplayName(nameof(Resources.PropertyShortcuts))]
        [LocalizedDescription(nameof(Resources.PropertyShortcutsDescription))]
        [DefaultValue(null)]
        public string Shortcuts { get; set; }

        /// <summary>
        /// Verify that the shortcut has been pressed by checking an attribute is target
        /// </summary>
        [LocalizedCategory(nameof(Resources.CategoryInput))]
        [LocalizedDisplayName(nameof(Resources.PropertyVerifyExecution))]
        [LocalizedDescription(nameof(Resources.PropertyVerifyExecutionDescription))]
        [DefaultValue(null)]
        public VerifyExecutionOptions VerifyOptions { get; set; }

        /// <summary>
        /// Redeclared only to give this activity its own designer default for the interaction mode.
        /// </summary>
        [DefaultValue(NChildInteractionMode.SimulateOrWindowMessages)]
        public override NChildInteractionMode InteractionMode { get; set; }

        /// <summary>
        /// At least one of the literal Shortcuts text or the ShortcutsArgument expression must be
        /// set, otherwise the workflow fails validation before it runs.
        /// </summary>
        protected override void CacheMetadata(NativeActivityMetadata metadata)
        {
            base.CacheMetadata(metadata);
            if (Shortcuts.IsNullOrEmpty() && ShortcutsArgument.IsEmpty())
            {
                metadata.AddValidationError(Resources.FieldMustBeSetMessage.Format(Resources.PropertyShortcuts));
            }
            // Verification options are optional; when present they register their own arguments
            // and validation.
            VerifyOptions?.CacheMetadata(metadata);
        }
        /// <summary>
        /// Both the main target and the verification target may reference object library entries,
        /// so both are reported.
        /// </summary>
        public override IReadOnlyList<string> GetObjectReferences() => HasObjectReferences.GetReferences(Target, VerifyOptions?.Target);

        internal override async Task<ActivityResult> ExecuteAsync(IActivityContextWrapper context, CancellationToken cancellationToken)
        {
            // The literal text takes precedence; the argument is evaluated only when the literal
            // is null or empty, so setting both ignores the argument.
            var shortcuts = Shortcuts.IsNullOrEmpty() ? ShortcutsArgument?.Get(context) : Shortcuts;
            // A sequence that cannot be split on separators is a design-time mistake, so fail
            // before any search or input happens.
            if (!KeyboardShortcutHelper.TrySplitSequence(shortcuts, out string[] separateShortcuts))
            {
                throw new UiAutomationException(Resources.InvalidKeyboardShortcutError);
            }

            var runtimeContext = PrepareRuntimeContext(context, cancellationToken);

            // A target without a point offset yields position 0 and offsets of 0 on both axes.
            var offset = Target?.PointOffset;
            var shortcutData = new KeyboardShortcutData()
            {
                Activity = this,
                InputMethod = InteractionMode.ToInputMethod(runtimeContext),
                ClickBeforeMode = ClickBeforeMode.Get(context),
                DelayBetweenShortcuts = DelayBetweenShortcuts.GetAsMilliseconds(context),
                DelayBetweenKeys = DelayBetweenKeys.GetAsMilliseconds(context),
                ActivateBefore = ActivateBefore.Get(context) || (runtimeContext.ApplicationRuntimeData?.IsBackgroundMode ?? false),
                Shortcuts = separateShortcuts,
                OffsetPosition = offset?.Position ?? 0,
                OffsetX = (float)(offset?.X?.Get(context) ?? 0),
                OffsetY = (float)(offset?.Y?.Get(context) ?? 0),
            };

            ActivityStart(runtimeContext, shortcutData);

            // The verification context is built before the search so it reflects the state prior
            // to sending any keys.
            var verifyContext = _verifyExecutionService.Value.GetVerifyRuntimeContext(context, runtimeContext);
            // Keys are sent only when the search step completes without cancellation; otherwise
            // the result carries whatever node was set, possibly null.
            if (await SearchAndSetTargetAsync(runtimeContext, shortcutData, cancellationToken))
            {
                await _verifyExecutionService.Value.ExecuteWithVerifyAsync(verifyContext, runtimeContext, shortcutData, cancellationToken);
            }

            return new ActivityResult(runtimeContext, shortcutData.NodeX);
        }

        /// <summary>
        /// Resolves the node that receives the keys and returns false only when cancellation was
        /// requested during the search.
        /// </summary>
        private async Task<bool> SearchAndSetTargetAsync(IRuntimeContext context, KeyboardShortcutData shortcutData, CancellationToken cancellationToken)
        {
            if (HasTarget(context))
            {
                var searchResult = await SearchAsync(context, cancellationToken);
                // we should set target even though it is null to not send node of MainWindow to activity action which would happen if InteractionMode is SimulateOrWindowMessages
                shortcutData.NodeX = searchResult?.Target?.UiNode;
            }
            else
            {
                // Without a target, start with the application's main window and replace it with
                // the focused node when one is found, so keys go where focus is.
                shortcutData.NodeX = context.ApplicationRuntimeData?.MainWindow?.NodeX;

                if (await SearchFocusedNodeAsync(context, cancellationToken) is { } node)
                {
                    shortcutData.NodeX = node;
                }
            }

            // Checked after the search because searches can return normally on cancellation;
            // sending keys then would act on a stale target.
            if (cancellationToken.IsCancellationRequested)
            {
                return false;
            }

            // The input method may depend on the resolved node, so this must run after NodeX is
            // set.
            shortcutData.UpdateInputModeIfRequired(null, context);

            // Telemetry records the input method after any adjustment, not the configured one.
            SetTelemetryData(shortcutData.InputMethod, context);

            return true;
        }

        /// <summary>
        /// Called back by the verification service, possibly more than once, with the data prepared
        /// in ExecuteAsync.
        /// </summary>
        async Task<ExecuteResult> IVerifyExecutionActivity.ExecuteAsync(IRuntimeContext context, IActivityData data, CancellationToken cancellationToken)
        {
            if (!(data is KeyboardShortcutData sd)) throw new ArgumentException(nameof(data));

            // The timeout is taken from the runtime context on each call rather than fixed at
            // preparation time.
            sd.Timeout = context.GetExecuteTimeout();
            await ActivityActionService.Value.SendKeyboardShortcutsAsync(sd, cancellationToken);
            return ExecuteResult.Ok;
        }

        Task<ISearchResult> IVerifyExecutionActivity.SearchAsync(IRuntimeContext runtimeContext, ITargetAnchorable target, CancellationToken token) => SearchAsync(runtimeContext, target, token);

        /// <summary>
        /// Only selector or computer scopes count as a real target; other scopes use the
        /// focused-node path.
        /// </summary>
        private bool HasTarget(IRuntimeContext context) => IsTargetOrInUiElementDefined(context, s => s is ActivityScopeType.Selector or ActivityScopeType.Computer);

        #region ICustomTypeDescriptor

        public AttributeCollection GetAttributes() => TypeDescriptor.GetAttributes(this, true);

        public string GetClassName() => TypeDescriptor.GetClassName(this, true);

        public string GetComponentName() => TypeDescriptor.GetComponentName(this, true);

        public TypeConverter GetConverter() => TypeDescriptor.GetConverter(this, true);

        public EventDescriptor GetDefaultEvent() => TypeDescriptor.GetDefaultEvent(this, true);

        public PropertyDescriptor GetDefaultProperty() => TypeDescriptor.GetDefaultProperty(this, true);

        public object GetEditor(Type editorBaseType) => TypeDescriptor.GetEditor(this, editorBaseType, true);

        public EventDescriptorCollection GetEvents() => TypeDescriptor.GetEvents(this, true);

        /// <summary>
        /// The attribute filter is not applied to events.
        /// </summary>
        public EventDescriptorCollection GetEvents(Attribute[] attributes) => TypeDescriptor.GetEvents(this, true);

        public PropertyDescriptorCollection GetProperties() => FilterProperties(TypeDescriptor.GetProperties(this, true));

        public PropertyDescriptorCollection GetProperties(Attribute[] attributes) => FilterProperties(TypeDescriptor.GetProperties(this, attributes, true));

        public object GetPropertyOwner(PropertyDescriptor pd) => this;

        /// <summary>
        /// Shows exactly one of the two shortcut properties in the property grid: the literal when
        /// it has text, the argument otherwise.
        /// </summary>
        private PropertyDescriptorCollection FilterProperties(PropertyDescriptorCollection input)
        {
            var result = new PropertyDescriptorCollection(Array.Empty<PropertyDescriptor>());
            foreach (PropertyDescriptor property in input)
            {
                if (property.Name == nameof(Shortcuts) || property.Name == nameof(ShortcutsArgument))
                {
                    var browsableAttribute = property.Attributes[typeof(BrowsableAttribute)];
                    if (browsableAttribute is not null)
                    {
                        if (property.Name == nameof(Shortcuts))
                        {
                            // Changes the Browsable attribute instance in place, so the visibility
                            // follows the current value of Shortcuts each time properties are
                            // queried.
                            browsableAttribute.SetValue(!Shortcuts.IsNullOrEmpty());
                        }
                        else if (property.Name == nameof(ShortcutsArgument))
                        {
                            browsableAttribute.SetValue(Shortcuts.IsNullOrEmpty());
                        }
                    }
                }
                // Every property is kept; only the visibility of the two shortcut properties
                // changes.
                result.Add(property);
            }

            return result;
        }
        #endregion
    }
}
