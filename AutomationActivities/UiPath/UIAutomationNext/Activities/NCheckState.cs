using UiPath.Robot.Activities.Api;
using UiPath.Shared.Activities;
using UiPath.UIAutomationNext.Activities.Attributes;
using UiPath.UIAutomationNext.Attributes;
using UiPath.UIAutomationNext.Contracts;
using UiPath.UIAutomationNext.Enums;
using UiPath.UIAutomationNext.Models.ActivityActions;
using UiPath.Studio.Activities.Api;
using System.Activities;
using System.ComponentModel;
using System.Runtime.ExceptionServices;
using System.Threading;
using UiPath.Platform.ObjectLibrary;
using UiPath.Platform.SyncObjects;
using UiPath.UIAutomationNext.Extensions;
using Resources = UiPath.UIAutomationNext.Properties.UiPath_UIAutomationNext;

namespace UiPath.UIAutomationNext.Activities
{
    /// <summary>
    /// Checks the state of the target element. Double-click to open the configuration menu.
    /// </summary>
    [ActivityType(SelectionActivityType.NCheckState)]
    [LocalizedActivityCategory]
    [LocalizedDisplayName(nameof(Resources.ActivityNameCheckState))]
    [LocalizedDescription(nameof(Resources.ActivityDescriptionCheckState))]
    [MetadataInfo(Key = "EnforceSequenceVisibility")]
    public class NCheckState : TargetNativeBaseWithResult<bool>, ITargetLooseSupport, ITargetBase,
        IHasObjectReferences, IHasSyncObjects, ICustomTypeDescriptor
    {
        private readonly Lazy<IDriverService> _driverService;

        #region Constructors

        /// <summary>
        /// Constructs a new <see cref="NCheckState"/> instance.
        /// </summary>
        public NCheckState()
            : this(null)
        {
        }

        internal NCheckState(IServiceResolver serviceResolver)
            : base(serviceResolver)
        {
            Mode = NCheckStateMode.WaitAppear;
            EnableIfExists = true;
            EnableIfNotExists = true;
            CheckVisibility = false;
            _driverService = RuntimeHelper.CreateService<IDriverService>(serviceResolver);
        }

        #endregion Constructors

        #region Public properties

        /// <summary>
        /// Gets or sets the timeout of the Check activity.
        /// </summary>
        [LocalizedCategory(nameof(Resources.CategoryOptions))]
        [LocalizedDisplayName(nameof(Resources.PropertyCheckStateTimeout))]
        [LocalizedDescription(nameof(Resources.PropertyCheckStateTimeoutDescription))]
        [NextArgumentSetting("CheckStateTimeout")]
        [DefaultValue(null)]
        public override InArgument<double> Timeout { get; set; }

        /// <summary>
        /// Gets or sets the mode of the Check activity.
        /// </summary>
        [LocalizedCategory(nameof(Resources.CategoryOptions))]
        [LocalizedDisplayName(nameof(Resources.PropertyCheckStateMode))]
        [LocalizedDescription(nameof(Resources.PropertyCheckStateModeDescription))]
        [DefaultValue(NCheckStateMode.WaitAppear)]
        public NCheckStateMode Mode { get; set; }

        /// <summary>
        /// Indicates whether CheckState waits for the state to be visible (for WaitAppear or waits for the invisible state (for WaitVanish).
        /// </summary>
        [LocalizedCategory(nameof(Resources.CategoryOptions))]
        [LocalizedDisplayName(nameof(Resources.PropertyWaitVisible))]
        [LocalizedDescription(nameof(Resources.PropertyWaitVisibleDescription))]
        [DefaultValue(false)]
        public bool CheckVisibility { get; set; }

        /// <summary>
        /// This activity will be executed if the target state was reached.
        /// </summary>
        [DefaultValue(null)]
        [Browsable(false)]
        public Activity IfExists { get; set; }

        /// <summary>
        /// This activity will be executed if the target state was not reached.
        /// </summary>
        [DefaultValue(null)]
        [Browsable(false)]
        public Activity IfNotExists { get; set; }

        /// <summary>
        /// Indicates whether to execute the IfExists branch of execution.
        /// </summary>
        [DefaultValue(true)]
        [Browsable(false)]
        public bool EnableIfExists { get; set; }

        /// <summary>
        /// Indicates whether to execute the IfNotExists branch of execution.
        /// </summary>
        [DefaultValue(true)]
        [Browsable(false)]
        public bool EnableIfNotExists { get; set; }

        /// <summary>
        /// Gets or sets whether to use loose validation or not.
        /// If set to false, the selector is validated with at least 1 fully specified node.
        /// In case this is true, you can have fully undefined selectors, which describe the entire desktop (use with care, if input simulation is used).
        /// </summary>
        [Browsable(false)]
        [DefaultValue(false)]
        public bool IsLoose { get; set; }

        #endregion Public properties

        #region Overrides

        [Browsable(false)]
        public override InArgument<double> DelayAfter { get; set; }

        [Browsable(false)]
        [DefaultValue(null)]
        public override InArgument<bool> ContinueOnError { get; set; }

        [LocalizedCategory(nameof(Resources.CategoryOutput))]
        [LocalizedDisplayName(nameof(Resources.PropertyExists))]
        [LocalizedDescription(nameof(Resources.PropertyExistsDescription))]
        [DefaultValue(null)]
        public OutArgument<bool> Exists { get; set; }

        internal override Task<ActivityResult> ExecuteAsync(IActivityContextWrapper context, CancellationToken cancellationToken)
        {
            var runtimeContext = PrepareRuntimeContext(context, cancellationToken);
            // A missing element is a valid outcome here (false result or vanished), so the search
            // must return null instead of throwing.
            runtimeContext.ThrowErrorIfNotFound = false;
            // Not finding the element is expected, so closest-match logging would only add noise.
            runtimeContext.LogSelectorClosestMatches = false;

            var data = new CheckStateData
            {
                Activity = this,
                Mode = Mode,
                CheckVisibility = CheckVisibility
            };

            ActivityStart(runtimeContext, data);

            // Mode is read once inside the lambda; the chosen path runs on a thread-pool thread
            // and its task is returned as is.
            return Task.Run(() =>
            {
                return Mode == NCheckStateMode.WaitAppear
                    ? ExecuteElementAppearAsync(runtimeContext, data, cancellationToken)
                    : ExecuteElementDisappearAsync(runtimeContext, data, cancellationToken);
            });
        }

        internal override void OnEndExecute(NativeActivityContext context, ActivityResult result)
        {
            base.OnEndExecute(context, result);

            // Any other result type, such as a failed run, sets no outputs and schedules no
            // branch.
            if (result is not ActivityResult<bool> activityResult)
                return;

            if (Mode == NCheckStateMode.WaitAppear)
            {
                var exists = activityResult.Value;
                Exists?.Set(context, exists);
                // Result is set only in WaitAppear mode; in WaitVanish mode only Exists is
                // written.
                this.Result?.Set(context, exists);
                if (exists && EnableIfExists && IfExists != null)
                {
                    context.ScheduleActivity(IfExists, OnBodyCompleted, OnFault);
                }
                else if (!exists && EnableIfNotExists && IfNotExists != null)
                {
                    context.ScheduleActivity(IfNotExists, OnBodyCompleted, OnFault);
                }
            }
            else
            {
                var vanished = activityResult.Value;
                // Exists is the inverse of vanished, while IfExists still runs when the element
                // vanished, meaning the awaited state was reached.
                Exists?.Set(context, !vanished);

                // At most one branch is scheduled; a disabled or null branch means the activity
                // simply ends.
                if (vanished && EnableIfExists && IfExists != null)
                {
                    context.ScheduleActivity(IfExists, OnBodyCompleted, OnFault);
                }
                else if (!vanished && EnableIfNotExists && IfNotExists != null)
                {
                    context.ScheduleActivity(IfNotExists, OnBodyCompleted, OnFault);
                }
            }
        }

        #endregion Overrides

        #region Implementation methods

        private async Task<ActivityResult> ExecuteElementAppearAsync(IRuntimeContext runtimeContext, CheckStateData data, CancellationToken cancellationToken)
        {
            // Visibility is read once so a property change during the wait cannot switch the loop
            // between its two behaviours.
            var checkVisibility = CheckVisibility;
            // The token captures the original timeout before the loop overwrites
            // runtimeContext.Timeout, so the deadline stays fixed.
            var timeoutToken = new TimeoutToken(runtimeContext.Timeout, cancellationToken);
            bool appeared = false;
            IUiNodeX node = null;
            while (true)
            {
                // After first search, reduce timeout to not retry the search until the timeout is exceeded.
                if (checkVisibility)
                {
                    // Each later search gets only what is left of the budget; for example a 30000
                    // ms timeout with 12000 ms spent gives the next search 18000 ms.
                    runtimeContext.Timeout = timeoutToken.GetRemainingMilliseconds();
                }

                node = await SearchNodeAsync(runtimeContext, cancellationToken);
                // Without visibility checking, a single search with its own retries decides the
                // outcome and the loop runs once.
                if (!checkVisibility)
                {
                    appeared = node != null;
                }
                else
                {
                    if (node != null && _driverService.Value.IsVisible(node))
                    {
                        appeared = true;
                        break;
                    }

                    // An element that is found but hidden keeps the loop going until the deadline
                    // or cancellation.
                    if (timeoutToken.IsCancellationRequested || timeoutToken.IsTimedOut)
                    {
                        break;
                    }

                    // Try to search fast after the first search
                    runtimeContext.DelayBefore = 0;
                    // The 100 ms pause keeps the polling from spinning between searches;
                    // cancellation ends the delay by throwing.
                    await Task.Delay(100, cancellationToken);
                    continue;
                }

                break;
            }

            data.NodeX = node;
            data.Appeared = appeared;
            return new ActivityResult<bool>(runtimeContext, node, appeared);
        }

        private async Task<ActivityResult> ExecuteElementDisappearAsync(IRuntimeContext runtimeContext, CheckStateData data, CancellationToken cancellationToken)
        {
            var checkVisibility = CheckVisibility;
            var timeoutToken = new TimeoutToken(runtimeContext.Timeout, cancellationToken);
            var disappeared = false;
            IUiNodeX node = null;

            while (true)
            {
                // Each pass is a single immediate search, so the loop itself decides timing
                // through the token and the 100 ms pause.
                runtimeContext.Timeout = 0; // Do not retry search.
                node = await SearchNodeAsync(runtimeContext, cancellationToken);

                // Cancellation is checked before the result is judged, so a cancelled wait reports
                // not vanished even when the node is null.
                if (timeoutToken.IsCancellationRequested)
                {
                    break;
                }

                // The element cannot be found so it has disappeared
                if (node == null)
                {
                    disappeared = true;
                    break;
                }

                // If CheckVisibility is enabled and the node is found, then the vanished state can be the
                // current node is not visible or the node is not valid anymore.
                if (checkVisibility && !_driverService.Value.IsVisible(node))
                {
                    disappeared = true;
                    // Node is cleared so the result carries no reference to an element that counts
                    // as gone.
                    node = null;
                    break;
                }

                // With an input element the search can still return the stale node, so the node's
                // validity decides whether it vanished.
                if (runtimeContext.IsInputUiElementUsed && !_driverService.Value.IsValid(node))
                {
                    disappeared = true;
                    node = null;
                    break;
                }

                // The timeout is tested only after the vanish checks, so the final search can
                // still report success at the deadline.
                if (timeoutToken.IsTimedOut)
                {
                    break;
                }

                // Try to search fast after the first search
                runtimeContext.DelayBefore = 0;
                await Task.Delay(100, cancellationToken);
            }

            data.NodeX = node;
            data.Appeared = !disappeared;
            // In this mode the boolean result means vanished, not exists; OnEndExecute inverts it
            // for Exists.
            return new ActivityResult<bool>(runtimeContext, node, disappeared);
        }

        private void OnBodyCompleted(NativeActivityContext context, ActivityInstance completedInstance)
        {
        }

        private void OnFault(NativeActivityFaultContext faultContext, Exception propagatedException, ActivityInstance propagatedFrom)
        {
            // A branch fault is rethrown with its original stack trace unless ContinueOnError is
            // true, in which case it is swallowed.
            if (ContinueOnError == null || !ContinueOnError.Get(faultContext))
            {
                ExceptionDispatchInfo.Capture(propagatedException).Throw();
            }
            faultContext.HandleFault();
        }

        #region Additional metadata

        /// <summary>
        /// Get a collection of attributes from the specified object.
        /// </summary>
        public AttributeCollection GetAttributes()
        {
            // noCustomTypeDesc avoids calling back into this ICustomTypeDescriptor, which would
            // recurse forever.
            return TypeDescriptor.GetAttributes(this, noCustomTypeDesc: true);
        }

        /// <summary>
        /// Get the class name of this object.
        /// </summary>
        public string GetClassName()
        {
            return TypeDescriptor.GetClassName(this, noCustomTypeDesc: true);
        }

        /// <summary>
        /// Get the name of this object.
        /// </summary>
        public string GetComponentName()
        {
            return TypeDescriptor.GetComponentName(this, noCustomTypeDesc: true);
        }

        /// <summary>
        /// Get a type converter for this object.
        /// </summary>
        public TypeConverter GetConverter()
        {
            return TypeDescriptor.GetConverter(this, noCustomTypeDesc: true);
        }

        /// <summary>
        /// Get the default event for this object.
        /// </summary>
        public EventDescriptor GetDefaultEvent()
        {
            return TypeDescriptor.GetDefaultEvent(this, noCustomTypeDesc: true);
        }

        /// <summary>
        /// Get the default property for this object.
        /// </summary>
        public PropertyDescriptor GetDefaultProperty()
        {
            return TypeDescriptor.GetDefaultProperty(this, noCustomTypeDesc: true);
        }

        /// <summary>
        /// Get an editor for this object.
        /// </summary>
        public object GetEditor(Type editorBaseType)
        {
            return TypeDescriptor.GetEditor(this, editorBaseType, noCustomTypeDesc: true);
        }

        /// <summary>
        /// Get the events for this object.
        /// </summary>
        public EventDescriptorCollection GetEvents()
        {
            return TypeDescriptor.GetEvents(this, noCustomTypeDesc: true);
        }

        /// <summary>
        /// Get the events for this object.
        /// </summary>
        public EventDescriptorCollection GetEvents(Attribute[] attributes)
        {
            // The attribute filter is ignored, so all events are returned regardless of the
            // argument.
            return TypeDescriptor.GetEvents(this, noCustomTypeDesc: true);
        }

        /// <summary>
        /// Get the properties for this object.
        /// </summary>
        public PropertyDescriptorCollection GetProperties()
        {
            return FilterProperties(TypeDescriptor.GetProperties(this, noCustomTypeDesc: true));
        }

        /// <summary>
        /// Get the properties for this object, using an attribute as a filter.
        /// </summary>
        public PropertyDescriptorCollection GetProperties(Attribute[] attributes)
        {
            return FilterProperties(TypeDescriptor.GetProperties(this, attributes, noCustomTypeDesc: true));
        }

        /// <summary>
        /// Get the owner of this object.
        /// </summary>
        public object GetPropertyOwner(PropertyDescriptor pd)
        {
            return this;
        }

        /// <summary>
        /// CheckVisibility is shown only while it is true, so a false value hides the property from
        /// the designer grid.
        /// </summary>
        private PropertyDescriptorCollection FilterProperties(PropertyDescriptorCollection input) 
        {
            var result = new PropertyDescriptorCollection([]);
            
            foreach (PropertyDescriptor property in input)
            {
                if (property.Name == nameof(CheckVisibility) && !CheckVisibility)
                {
                    continue;
                }
                
                result.Add(property);
            }

            return result;
        }

        #endregion

        #endregion Implementation methods

        /// <summary>
        /// Explicit implementation forwards to the base DisplayName so the interface and the
        /// activity share one value.
        /// </summary>
        string ITargetBase.DisplayName
        {
            get => base.DisplayName;
            set => base.DisplayName = value;
        }
    }
}
