/*
 * Backs a small dialog where the user types or picks a variable name through an autocomplete box
 * and may override its default value. The constructor takes the selectable variables from the
 * provider once and turns them into autocomplete items. Show matches the current text to a
 * variable, records that match as the initial variable (which switches on edit mode), seeds the
 * default value and then opens the modal window. Typing, autocompletion, selection and override
 * changes all end in OnIsValidChanged, which refreshes the validity properties and the confirm
 * command's enabled state. Enter and Escape map to confirm and cancel.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows.Input;
using UiPath.Shared.Activities.Design;
using UiPath.UIAutomationNext.Activities.Design.Contracts;
using UiPath.UIAutomationNext.Activities.Design.Extensions;
using UiPath.UIAutomationNext.Activities.Design.Models;
using UiPath.UIAutomationNext.Activities.Design.ViewModels.VariableAwareEditor.Contracts;
using UiPath.UIAutomationNext.Contracts;
using UiPath.UIAutomationNext.Enums;
using UiPath.UIAutomationNext.Models;
using ProjectResources = UiPath.UIAutomationNext.Properties.UiPath_UIAutomationNext;

namespace UiPath.UIAutomationNext.Activities.Design.ViewModels.VariableAwareEditor;

internal class UseVariableWindowViewModel : BaseViewModel, IUseVariableWindowViewModel
{
    private readonly IUseVariableWindow _window;
    private readonly IVariablesProvider _variablesProvider;
    private readonly Command? _confirmCommand;
    private string? _defaultValue;
    private double _top;
    private double _left;
    private VariableInfo? _selectedVariable;
    private VariableInfo? _initialVariable;
    private bool _overrideDefaultValue = true;

    public UseVariableWindowViewModel(IVariablesProvider variableProvider, IUseVariableWindow window)
    {
        _window = window;
        _variablesProvider = variableProvider;

        // Confirm is gated on IsValid, and OnIsValidChanged calls RaiseCanExecuteChanged so the
        // gate is checked again.
        _confirmCommand = new Command(() => Close(true), () => IsValid);

        CancelCommand = new Command(() => Close(false));

        SelectVariableCommand = new Command(UpdateSelectedVariable);

        // This single list feeds both the autocomplete items and later name matching in
        // UpdateSelectedVariable.
        Variables = _variablesProvider.GetSelectableVariables();

        AutoCompleteBoxViewModel = new AutoCompleteBoxViewModel()
        {
            Data = Variables.Select(GetAutoCompleteBoxItem)
        };

        AutoCompleteBoxViewModel.AutoCompleted += OnVariableNameAutoCompleted;
        AutoCompleteBoxViewModel.PropertyChanged += OnAutoCompletePropertyChanged;
    }

    public ICommand CancelCommand { get; }

    public ICommand? ConfirmCommand => _confirmCommand;

    public ICommand SelectVariableCommand { get; }

    public IEnumerable<VariableInfo> Variables { get; }

    public AutoCompleteBoxViewModel AutoCompleteBoxViewModel { get; }

    public bool IsValid => IsValidVariableName && IsValidDefaultValue;

    /// <summary>
    /// A name that matches an existing variable is accepted without the provider's name check; any
    /// other text must pass that check.
    /// </summary>
    public bool IsValidVariableName => IsVariableSelected || _variablesProvider.IsValidVariableName(VariableName);

    public bool IsValidDefaultValue
    {
        get
        {
            // The default value is only checked against a selected variable's type; with nothing
            // selected, any text counts as valid.
            return !IsVariableSelected || SelectedVariable!.TryConvertToVariableType(DefaultValue, out _);
        }
    }

    public string VariableName
    {
        get
        {
            return AutoCompleteBoxViewModel.Text;
        }
        set
        {
            AutoCompleteBoxViewModel.Text = value;
        }
    }

    public VariableInfo? InitialVariable
    {
        get => _initialVariable;
        set
        {
            // These properties are all derived from InitialVariable, so bindings must re-read them
            // when it changes.
            if (SetIfChanged(value, ref _initialVariable))
            {
                OnPropertyChanged(nameof(IsEditMode));
                OnPropertyChanged(nameof(IsReadOnlyVariableName));
                OnPropertyChanged(nameof(ShowOverrideDefaultValue));
                OnPropertyChanged(nameof(IsDefaultValueSupported));
            }
        }
    }

    public VariableInfo? SelectedVariable
    {
        get => _selectedVariable;
        set
        {
            if (SetIfChanged(value, ref _selectedVariable))
            {
                OnSelectedVariableChanged();
            }
        }
    }

    public string? DefaultValue
    {
        get => GetDefaultValue();
        set
        {
            if (SetIfChanged(value, ref _defaultValue))
            {
                OnDefaultValueChanged();
            }
        }
    }

    public bool OverrideDefaultValue
    {
        get => _overrideDefaultValue;
        set
        {
            if (SetIfChanged(value, ref _overrideDefaultValue))
            {
                OnOverrideDefaultValueChanged();
            }
        }
    }

    public double Width
    {
        get => 212d;
    }

    public double Top
    {
        get => _top;
        set => SetIfChanged(value, ref _top);
    }

    public double Left
    {
        get => _left;
        set => SetIfChanged(value, ref _left);
    }

    /// <summary>
    /// Only a new, non-argument initial variable can be renamed; arguments and existing variables
    /// lock the name while editing.
    /// </summary>
    public bool IsReadOnlyVariableName => IsEditMode && (InitialVariable!.VariableType == VariableType.Argument || !InitialVariable.IsNew);

    public bool IsVariableSelected => SelectedVariable != null;

    public bool ShowOverrideDefaultValue => (IsEditMode || IsVariableSelected) && IsDefaultValueSupported;

    /// <summary>
    /// Comparing with false makes the result true when neither variable is set, since the
    /// null-conditional call then yields null.
    /// </summary>
    public bool IsDefaultValueSupported => (SelectedVariable ?? InitialVariable)?.IsDefaultValueSupported() != false;

    public bool IsEditMode => InitialVariable != null;

    public bool? Show()
    {
        // Matching must run before InitialVariable is set, because the match decides edit mode.
        UpdateSelectedVariable();

        InitialVariable = SelectedVariable;

        if (IsEditMode)
        {
            // Assigned to the field directly, so no change notifications fire before the window
            // opens.
            _defaultValue = InitialVariable!.DefaultValue?.ToString();
        }

        return _window.ShowDialog();
    }

    public bool ProcessKey(Key key)
    {
        if (key == Key.Enter)
        {
            ConfirmCommand?.Execute(null);
            // Both keys report the key as handled, even if confirm's condition is not met.
            return true;
        }
        else if (key == Key.Escape)
        {
            CancelCommand.Execute(null);
            return true;
        }

        return false;
    }

    protected virtual void OnDefaultValueChanged()
    {
        OnIsValidChanged();
    }

    protected virtual void OnVariableNameChanged()
    {
        OnIsValidChanged();
    }

    protected virtual void OnVariableNameAutoCompleted(object sender, EventArgs e)
    {
        // Only completion re-resolves the selection; plain typing just revalidates, so
        // SelectedVariable keeps its old value until a completion or Show.
        SelectVariableCommand.Execute(null);
    }

    protected virtual void OnAutoCompletePropertyChanged(object sender, PropertyChangedEventArgs e)
    {
        if (e.PropertyName == nameof(AutoCompleteBoxViewModel.Text))
        {
            OnVariableNameChanged();
        }
    }

    protected virtual void OnSelectedVariableChanged()
    {
        // Picking an existing variable shows its stored default; clearing the selection outside
        // edit mode forces the override so a value must be typed.
        if (IsVariableSelected)
        {
            OverrideDefaultValue = false;
        }
        else if (!IsEditMode)
        {
            // we need to ensure the user completes the default value if no initial variable is selected
            OverrideDefaultValue = true;
        }

        // The DefaultValue getter depends on the selection and the override flag, so its binding
        // must be refreshed here.
        OnPropertyChanged(nameof(DefaultValue));
        OnPropertyChanged(nameof(IsVariableSelected));
        OnPropertyChanged(nameof(ShowOverrideDefaultValue));
        OnPropertyChanged(nameof(IsDefaultValueSupported));
        OnIsValidChanged();
    }

    protected virtual void OnOverrideDefaultValueChanged()
    {
        OnPropertyChanged(nameof(DefaultValue));
        OnIsValidChanged();
    }

    protected virtual void OnIsValidChanged()
    {
        OnPropertyChanged(nameof(IsValidDefaultValue));
        OnPropertyChanged(nameof(IsValidVariableName));
        OnPropertyChanged(nameof(IsValid));
        _confirmCommand?.RaiseCanExecuteChanged();
    }

    private string? GetDefaultValue()
    {
        // With override on, the typed value wins; otherwise the selected variable's default is
        // used, falling back to the initial variable's.
        if (OverrideDefaultValue)
        {
            return _defaultValue!;
        }

        return SelectedVariable?.DefaultValue?.ToString() ?? InitialVariable?.DefaultValue?.ToString();
    }

    private void UpdateSelectedVariable()
    {
        // If no variable matches, SelectedVariable becomes null, which turns off
        // IsVariableSelected.
        SelectedVariable = Variables.FirstOrDefault(f => f.Name.IsSameVariable(VariableName));
    }

    private void Close(bool result)
    {
        _window.CloseDialog(result);
    }

    private static AutoCompleteBoxItem GetAutoCompleteBoxItem(VariableInfo variable)
    {
        AutoCompleteBoxItem item = new AutoCompleteBoxItem()
        {
            Name = variable.Name,
        };

        if (variable.VariableType == VariableType.Argument)
        {
            // Arguments get a description made of the resource text in lower case inside
            // parentheses; variables have none.
            item.Description = '(' + ProjectResources.Argument.ToLowerInvariant() + ')';
        }

        return item;
    }
}
