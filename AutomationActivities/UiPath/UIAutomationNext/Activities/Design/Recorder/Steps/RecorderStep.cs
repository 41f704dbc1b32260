using System;
using System.Activities;
using System.Activities.Presentation.Model;
using System.ComponentModel;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Controls;
using UiPath.Shared.Activities.Design.ViewModels;
using UiPath.Shared.Recorder.Design.Contracts;
using UiPath.Shared.Recorder.Design.Controls.Contracts;
using UiPath.UIAutomationNext.Activities.Extensions;
using UiPath.UIAutomationNext.Contracts;
using UiPath.UIAutomationNext.Contracts.ActivityActions;
using UiPath.UIAutomationNext.Enums;

namespace UiPath.UIAutomationNext.Activities.Design.Recorder.Steps
{
    /// <summary>
    /// Base of the recorder's steps: one activity, made for the element picked and added to the
    /// insertion container, whose options the step's controls edit on its model item; the action
    /// control waits for the user to confirm or cancel it.
    /// </summary>
    internal abstract class RecorderStep : BaseViewModel, IRecorderStep
    {
        private string _displayName;
        private string _overlayMessage;
        private string _automationId;
        private NChildInteractionMode _interactionMode;
        private bool _disableAction;
        private TaskCompletionSource<bool> _action;

        protected RecorderStep(RecorderStepParameters parameters)
        {
            TargetInfo = parameters.ElementInfo;
            InsertionContainer = parameters.InsertionContainer;
            SelectorService = parameters.SelectorService;
            DriverService = parameters.DriverService;
            DisableControlCreation = parameters.DisableControlCreation;
        }

        public event EventHandler Deleted;

        public string DisplayName
        {
            get => _displayName;
            protected set => SetIfChanged(ref _displayName, value);
        }

        public string OverlayMessage
        {
            get => _overlayMessage;
            protected set => SetIfChanged(ref _overlayMessage, value);
        }

        public string AutomationId
        {
            get => _automationId;
            private set => SetIfChanged(ref _automationId, value);
        }

        public IElementInfo TargetInfo { get; }

        public ModelItem ModelItem { get; protected set; }

        public ISelectionControl ActionControl { get; protected set; }

        public UserControl StepControl { get; protected set; }

        /// <summary>
        /// The step's activity needs an interaction mode to run while recording.
        /// </summary>
        public bool RequiresInteractionMode { get; protected set; }

        public NChildInteractionMode InteractionMode
        {
            get => _interactionMode;
            set
            {
                if (SetIfChanged(ref _interactionMode, value))
                {
                    ModelItem?.Properties["InteractionMode"]?.SetValue(value);
                }
            }
        }

        public bool DisableAction
        {
            get => _disableAction;
            set => SetIfChanged(ref _disableAction, value);
        }

        protected ModelItemCollection InsertionContainer { get; }

        protected ISelectorService SelectorService { get; }

        protected IDriverService DriverService { get; }

        protected bool DisableControlCreation { get; }

        /// <summary>
        /// The mode of the card the steps are recorded in, with which the step's action runs.
        /// </summary>
        protected NInteractionMode ExecutionInteractionMode { get; private set; }

        protected ITarget Target => (TargetInfo?.Element as ITargetDescriptorElement)?.Element;

        protected IUiNodeX UiNode => (TargetInfo?.Element as ITargetDescriptorElement)?.NodeX;

        public abstract void Initialize();

        /// <summary>
        /// The step's activity on the element picked; steps whose action takes more data override it.
        /// </summary>
        public virtual IActivityData GetActivityData()
        {
            return new UiPath.UIAutomationNext.Models.ActivityActions.ActivityData
            {
                Activity = ModelItem?.GetCurrentValue() as Activity,
                NodeX = UiNode,
            };
        }

        public void SetInteractionMode(NInteractionMode interactionMode)
        {
            ExecutionInteractionMode = interactionMode;
        }

        public Task<bool> WaitForActionAsync(CancellationToken token)
        {
            _action = new TaskCompletionSource<bool>();
            token.Register(() => _action.TrySetResult(false));
            return _action.Task;
        }

        public void ConfirmAction() => _action?.TrySetResult(true);

        public void CancelAction() => _action?.TrySetResult(false);

        /// <summary>
        /// Each edit is already on the model item of the activity in the container.
        /// </summary>
        public virtual Task SaveAsync() => Task.CompletedTask;

        public virtual Task SaveToObjectRepositoryAsync(CancellationToken token) => SaveAsync();

        /// <summary>
        /// Takes the step's activity out of the container again.
        /// </summary>
        public Task DeleteAsync(CancellationToken token)
        {
            if (ModelItem != null)
            {
                InsertionContainer?.Remove(ModelItem);
            }

            Deleted?.Invoke(this, EventArgs.Empty);
            return Task.CompletedTask;
        }

        public void UpdateAutomationId(int index)
        {
            AutomationId = $"{GetType().Name}_{index}";
        }

        /// <summary>
        /// A new activity of the type, on the target of the element picked.
        /// </summary>
        protected T CreateActivity<T>() where T : Activity, new()
        {
            var activity = new T();
            TypeDescriptor.GetProperties(activity)["Target"]?.SetValue(activity, Target);
            return activity;
        }

        protected string GetDisplayName(Activity activity)
        {
            var name = activity.GetDisplayName();
            return string.IsNullOrEmpty(Target?.FriendlyName) ? name : $"{name} '{Target.FriendlyName}'";
        }
    }
}
