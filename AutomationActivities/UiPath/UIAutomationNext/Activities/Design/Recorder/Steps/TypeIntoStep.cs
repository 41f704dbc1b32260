/*
 * Recorder step that creates a type-into activity and lets the user edit it while recording.
 * Initialize creates the activity, inserts it into the container, applies defaults, derives the
 * starting click mode, empty-field flag, expression type and password flag, and builds the UI
 * controls unless creation is disabled. Each bound property writes its change back to the
 * ModelItem. GetActivityData packages the current settings so the typing can run live, and
 * SaveAsync re-enables external tools before the base save. Initialize must run first, because
 * IsPassword and AddSpecialKey use ModelItem without a null check.
 */
using System;
using System.Activities;
using System.Activities.Presentation.Model;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;

using UiPath.Shared;
using UiPath.Shared.Activities;
using UiPath.Shared.Activities.Design;
using UiPath.Shared.Recorder.Main.Contracts;
using UiPath.UIAutomationNext.Activities.Design.Extensions;
using UiPath.UIAutomationNext.Activities.Design.Helpers;
using UiPath.UIAutomationNext.Activities.Design.Models;
using UiPath.UIAutomationNext.Activities.Design.Recorder.Enums;
using UiPath.UIAutomationNext.Activities.Design.Recorder.Extensions;
using UiPath.UIAutomationNext.Contracts;
using UiPath.UIAutomationNext.Contracts.ActivityActions;
using UiPath.UIAutomationNext.Enums;
using UiPath.UIAutomationNext.Extensions;
using UiPath.UIAutomationNext.Models;
using UiPath.UIAutomationNext.Models.ActivityActions;
using UiPath.UIAutomationNext.Activities.Extensions;
using UiPath.UIAutomationNext.Win32;

using Target = UiPath.UIAutomationNext.Activities.Target;

namespace UiPath.UIAutomationNext.Activities.Design.Recorder.Steps
{
    internal class TypeIntoStep : RecorderStep
    {
        private readonly IStudioService _studioService;
        private readonly IPointData _pointData;

        /// <summary>
        /// This field is static, so it is shared by every TypeIntoStep: a new step starts with the
        /// expression type last chosen in any step. It stays null until ExpressionType is set for
        /// the first time.
        /// </summary>
        private static ExpressionType? s_lastUsedExpressionType = null;

        private NTypeInto _activity;
        private ExpressionType _expressionType;
        private string _text;
        private bool _emptyField;
        private bool _isPassword;
        private NClickMode _clickBeforeMode;

        public TypeIntoStep(RecorderStepParameters parameters)
            : base(parameters)
        {
            _pointData = parameters.PointData;
            _studioService = parameters.StudioService;

            RequiresInteractionMode = true;

            AllKeys = GetSpecialKeys().ToList();

            // The toggle goes through the IsPassword setter, so the model property is updated as
            // well.
            TogglePasswordCommand = new Command(() =>
            {
                IsPassword = !IsPassword;
            });
        }

        public IEnumerable<LocalizedEnum> ExpressionTypes => LocalizedEnum<ExpressionType>.GetLocalizedValues();
        public ICommand TogglePasswordCommand { get; }

        public ExpressionType ExpressionType
        {
            get => _expressionType;
            set
            {
                SetIfChanged(ref _expressionType, value);
                // Recorded even when SetIfChanged finds the value unchanged.
                s_lastUsedExpressionType = value;
            }
        }

        public bool IsPassword
        {
            get => _isPassword;
            set
            {
                // The model is written only when the value actually changes.
                if (SetIfChanged(ref _isPassword, value))
                {
                    ModelItem.Properties["IsPassword"]?.SetValue(value);
                }
            }
        }

        public SearchableComboBoxItem SelectedKey
        {
            // Acts as a one-shot picker. The getter is always null, the setter appends the chosen
            // key, and the change notification makes the bound combo box read null again, clearing
            // its selection.
            get => null;
            set
            {
                AddSpecialKey(SpecialKeyHelper.GetNameFromDescription(value?.Name));
                NotifyPropertyChanged(nameof(SelectedKey));
            }
        }

        public IEnumerable<SearchableComboBoxItem> AllKeys { get; }

        public string Text
        {
            get => _text;
            set
            {
                if (SetIfChanged(ref _text, value))
                {
                    // Stored as a literal InArgument, and only when the text changed.
                    ModelItem?.Properties["Text"]?.SetValue(InArgument<string>.FromValue(value));
                }
            }
        }

        public bool EmptyField
        {
            get => _emptyField;
            set
            {
                if (SetIfChanged(ref _emptyField, value))
                {
                    // True maps to EmptyBeforeTyping and false to NoEmpty. Initialize reads this
                    // back by treating any literal other than NoEmpty as true.
                    ModelItem?.SetIfChanged(nameof(NTypeInto.EmptyFieldMode), value ? NEmptyFieldMode.EmptyBeforeTyping : NEmptyFieldMode.NoEmpty);
                }
            }
        }

        public NClickMode ClickBeforeMode
        {
            get => _clickBeforeMode;
            set
            {
                if (SetIfChanged(ref _clickBeforeMode, value))
                {
                    ModelItem?.SetIfChanged(nameof(NTypeInto.ClickBeforeMode), value);
                }
            }
        }

        public override void Initialize()
        {
            _activity = this.CreateActivity<NTypeInto>();
            _activity.DisableExternalTools = true;

            ModelItem = InsertionContainer.Add(_activity);

            ActivityHelper.SetTypeIntoDefaults(ModelItem);
            // Read after the defaults are applied. If no value is read, GetValueOrDefault gives
            // the enum's default value. The backing field is assigned directly, which raises no
            // notification.
            _clickBeforeMode = ModelItem.GetInArgumentValue<NClickMode>("ClickBeforeMode").GetValueOrDefault();
            // For a cell target whose mode is Click, the setter switches the mode to DoubleClick
            // and writes that to the model; any other mode is kept.
            if (SelectorService.IsCell(Target.FullSelector) && _clickBeforeMode == NClickMode.Click)
            {
                ClickBeforeMode = NClickMode.DoubleClick;
            }

            // With control creation disabled, the step has no action or step UI.
            if (!DisableControlCreation)
            {
                ActionControl = new Controls.TypeIntoActionControl(this);
                StepControl = new Controls.TypeIntoStepControl(this);
            }

            DisplayName = GetDisplayName(_activity);

            var emptyFieldMode = _activity.EmptyFieldMode.GetArgumentLiteralValue<NEmptyFieldMode>();
            if (emptyFieldMode.HasValue && emptyFieldMode != NEmptyFieldMode.NoEmpty)
            {
                EmptyField = true;
            }

            // Reassigning the shared value through the setter also writes it to this step's
            // backing field.
            if (s_lastUsedExpressionType.HasValue)
            {
                ExpressionType = s_lastUsedExpressionType.Value;
            }

            // Password mode is on only outside StudioX and only when the target element type is
            // Password.
            IsPassword = !_studioService.IsStudioX && ((Target)_activity.Target).ElementType == UIElementType.Password;

            // Needed because _clickBeforeMode may have been set directly, bypassing notification.
            NotifyPropertyChanged(nameof(ClickBeforeMode));
        }

        public override Task SaveAsync()
        {
            // External tools stay disabled from Initialize until this point.
            _activity.DisableExternalTools = false;

            return base.SaveAsync();
        }

        public override IActivityData GetActivityData()
        {
            // Collects the handles of this process's windows in z-order. The query is deferred and
            // runs at ToArray below, where the handles are passed as WindowsToIgnore.
            var propagatedWindows =
                from w in new WindowFinder(ApplicationProcessInfo.FromCurrentProcess(), WindowProperties.All).GetWindowsByZOrder()
                select w.Handle;

            // ClickBeforeMode falls back to Click when the model has no value. The delays are
            // fixed at 30 after the action and 30 between keys.
            return new TypeIntoData
            {
                NodeX = UiNode,
                Text = GetActionText(),
                EmptyFieldMode = EmptyField ? NEmptyFieldMode.EmptyBeforeTyping : NEmptyFieldMode.NoEmpty,
                ActivateBefore = true,
                ClickBeforeMode = ModelItem.GetInArgumentValue<NClickMode>("ClickBeforeMode") ?? NClickMode.Click,

                InputMethod = ExecutionInteractionMode.ToInputMethod(),
                DelayAfter = 30,
                DelayBetweenKeys = 30,

                WindowsToIgnore = propagatedWindows.ToArray(),

                OffsetPosition = _pointData.Position.ToNPosition(),
                OffsetX = _pointData.X,
                OffsetY = _pointData.Y
            };
        }

        private string GetActionText()
        {
            // PlainText returns the stored Text, Expression re-reads the Text argument from the
            // model, and any other type yields null.
            return ExpressionType switch
            {
                ExpressionType.PlainText => Text,
                ExpressionType.Expression => GetExpressionText(),
                _ => null,
            };
        }

        private void AddSpecialKey(string selectedKey)
        {
            // Keys are not added in password mode or when the name is null, empty or whitespace.
            if (IsPassword || string.IsNullOrWhiteSpace(selectedKey))
            {
                return;
            }

            // In Expression mode the key is added to the Text argument in the model. Otherwise its
            // special-key form is appended to Text through the setter, which also updates the
            // model.
            if (ExpressionType == ExpressionType.Expression)
            {
                ModelItem.AddSpecialKey(nameof(Text), selectedKey);
            }
            else
            {
                Text += selectedKey.Trim().ToSpecialKey();
            }

            // Once a key has been added, an interaction mode of Simulate is changed to
            // OutOfProcess; other modes are left as they are.
            if (ModelItem.GetValue<NChildInteractionMode>(nameof(NTypeInto.InteractionMode)) == NChildInteractionMode.Simulate)
            {
                ModelItem.SetValue(nameof(NTypeInto.InteractionMode), NChildInteractionMode.OutOfProcess);
            }
        }

        private string GetExpressionText()
        {
            // reload: true reads the current argument from the model, so edits made in the
            // expression editor are included.
            return ModelItem.GetInArgumentValue(nameof(Text), reload: true);
        }

        private static IEnumerable<SearchableComboBoxItem> GetSpecialKeys()
        {
            return SpecialKeyHelper
                .GetDescriptionsList()
                .Select(specialKeyDescription => new SearchableComboBoxItem(specialKeyDescription));
        }
    }
}
