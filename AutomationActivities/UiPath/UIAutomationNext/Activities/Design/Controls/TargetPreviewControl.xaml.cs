/*
 * Code-behind for a designer control that previews a UI target. Its state lives in a
 * TargetPreviewViewModel, which also serves as the DataContext. Each dependency property has a
 * change callback that copies the new value into the matching view model property. The view
 * model's PropertyChanged copies Target back to the control, so Target stays in step in both
 * directions. Scope combo boxes ask the view model to list, indicate in, or change a scope, and
 * they manage their own focus. The library methods pass straight through to the library
 * container's view model, and key presses on the options menu go to the view model's ProcessKey.
 */
using System;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using UiPath.Shared.ObjectLibrary;
using UiPath.UIAutomationNext.Activities.Design.ViewModels;
using UiPath.UIAutomationNext.Activities.Design.ViewModels.Contracts;
using UiPath.UIAutomationNext.Contracts;
using UiPath.UIAutomationNext.Enums;
using Keyboard = System.Windows.Input.Keyboard;

namespace UiPath.UIAutomationNext.Activities.Design.Controls
{
    /// <summary>
    /// Interaction logic for TargetPreviewControl.xaml
    /// </summary>
    internal partial class TargetPreviewControl
    {
        /// <summary>
        /// Set once in the constructor and also assigned as DataContext. The static change
        /// callbacks look it up again through DataContext rather than reading this field.
        /// </summary>
        private readonly TargetPreviewViewModel _viewModel;
        public static readonly DependencyProperty IndicateButtonTextProperty = DependencyProperty.Register(nameof(IndicateButtonText), typeof(string), typeof(TargetPreviewControl), new FrameworkPropertyMetadata(OnIndicateButtonTextPropertyChanged));

        [SuppressMessage("Microsoft.Performance", "CA1822:MarkMembersAsStatic", Justification = "This is done for code organization purpose. Therefore, the hint is ignored.")]
        private static void OnIndicateButtonTextPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            // The callback is static, so it recovers the view model from DataContext; if
            // DataContext has been replaced by an object of another type, the change stays on the
            // control only.
            if (d is TargetPreviewControl control && control.DataContext is TargetPreviewViewModel viewModel)
            {
                // A null new value fails the pattern match, so clearing the property leaves the
                // view model's text as it was; the inequality check skips writing a value the view
                // model already holds, and the other callbacks below follow the same two rules.
                if ((e.NewValue is string newValue) && viewModel.IndicateButtonText != newValue)
                {
                    viewModel.IndicateButtonText = newValue;
                }
            }
        }

        /// <summary>
        /// Changes reach the view model through OnTargetPropertyChanged; bindings that call
        /// SetValue directly bypass the CLR setter and so do not raise TargetUpdated.
        /// </summary>
        public static readonly DependencyProperty TargetProperty = DependencyProperty.Register(nameof(Target), typeof(ITargetAnchorable), typeof(TargetPreviewControl), new FrameworkPropertyMetadata(OnTargetPropertyChanged));

        /// <summary>
        /// Raised by the Target setter after each assignment, including the assignments made by
        /// ViewModelPropertyChanged when the view model's Target changes.
        /// </summary>
        public event EventHandler TargetUpdated;

        [SuppressMessage("Microsoft.Performance", "CA1822:MarkMembersAsStatic", Justification = "This is done for code organization purpose. Therefore, the hint is ignored.")]
        private static void OnTargetPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is TargetPreviewControl control && control.DataContext is TargetPreviewViewModel viewModel)
            {
                // This check ends the round trip with ViewModelPropertyChanged: when the view
                // model sets Target to T, the control's setter writes T here, finds
                // viewModel.Target already equal to T, and stops.
                if ((e.NewValue is ITargetAnchorable newValue) && viewModel.Target != newValue)
                {
                    viewModel.Target = newValue;
                }
            }
        }

        public static readonly DependencyProperty ModelItemProperty = DependencyProperty.Register(nameof(ModelItem), typeof(System.Activities.Presentation.Model.ModelItem), typeof(TargetPreviewControl), new FrameworkPropertyMetadata(OnModelItemPropertyChanged));

        [SuppressMessage("Microsoft.Performance", "CA1822:MarkMembersAsStatic", Justification = "This is done for code organization purpose. Therefore, the hint is ignored.")]
        private static void OnModelItemPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is TargetPreviewControl control && control.DataContext is TargetPreviewViewModel viewModel)
            {
                if ((e.NewValue is System.Activities.Presentation.Model.ModelItem newValue) && viewModel.ModelItem != newValue)
                {
                    viewModel.ModelItem = newValue;
                }
            }
        }

        public static readonly DependencyProperty TargetPropertyNameProperty = DependencyProperty.Register(nameof(TargetPropertyName), typeof(string), typeof(TargetPreviewControl), new FrameworkPropertyMetadata(OnTargetPropertyNamePropertyChanged));

        [SuppressMessage("Microsoft.Performance", "CA1822:MarkMembersAsStatic", Justification = "This is done for code organization purpose. Therefore, the hint is ignored.")]
        private static void OnTargetPropertyNamePropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is TargetPreviewControl control && control.DataContext is TargetPreviewViewModel viewModel)
            {
                if ((e.NewValue is string newValue) && viewModel.TargetPropertyName != newValue)
                {
                    viewModel.TargetPropertyName = newValue;
                }
            }
        }

        public static readonly DependencyProperty InputElementPropertyNameProperty = DependencyProperty.Register(nameof(InputElementPropertyName), typeof(string), typeof(TargetPreviewControl), new FrameworkPropertyMetadata(OnInputElementPropertyNamePropertyChanged));

        [SuppressMessage("Microsoft.Performance", "CA1822:MarkMembersAsStatic", Justification = "This is done for code organization purpose. Therefore, the hint is ignored.")]
        private static void OnInputElementPropertyNamePropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is TargetPreviewControl control && control.DataContext is TargetPreviewViewModel viewModel)
            {
                if ((e.NewValue is string newValue) && viewModel.InputElementPropertyName != newValue)
                {
                    viewModel.InputElementPropertyName = newValue;
                }
            }
        }

        public static readonly DependencyProperty ScopeIdentityKeyProperty = DependencyProperty.Register(nameof(ScopeIdentityKey), typeof(string), typeof(TargetPreviewControl), new FrameworkPropertyMetadata(OnScopeIdentityKeyPropertyChanged));

        [SuppressMessage("Microsoft.Performance", "CA1822:MarkMembersAsStatic", Justification = "This is done for code organization purpose. Therefore, the hint is ignored.")]
        private static void OnScopeIdentityKeyPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is TargetPreviewControl control && control.DataContext is TargetPreviewViewModel viewModel)
            {
                if ((e.NewValue is string newValue) && viewModel.ScopeIdentityKey != newValue)
                {
                    viewModel.ScopeIdentityKey = newValue;
                }
            }
        }

        /// <summary>
        /// Defaults to true; WPF runs the change callback only when the effective value changes, so
        /// setting true leaves the view model's own IsTargetRequired untouched until a false
        /// arrives.
        /// </summary>
        public static readonly DependencyProperty IsTargetRequiredProperty = DependencyProperty.Register(nameof(IsTargetRequired), typeof(bool), typeof(TargetPreviewControl), new FrameworkPropertyMetadata(true, OnIsTargetRequiredPropertyChanged));

        [SuppressMessage("Microsoft.Performance", "CA1822:MarkMembersAsStatic", Justification = "This is done for code organization purpose. Therefore, the hint is ignored.")]
        private static void OnIsTargetRequiredPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is TargetPreviewControl control && control.DataContext is TargetPreviewViewModel viewModel)
            {
                if ((e.NewValue is bool newValue) && viewModel.IsTargetRequired != newValue)
                {
                    viewModel.IsTargetRequired = newValue;
                }
            }
        }

        /// <summary>
        /// Defaults to Click, and as with IsTargetRequired, assigning Click before any other value
        /// does not run the callback.
        /// </summary>
        public static readonly DependencyProperty SelectionActivityTypeProperty = DependencyProperty.Register(nameof(SelectionActivityType), typeof(SelectionActivityType), typeof(TargetPreviewControl), new FrameworkPropertyMetadata(SelectionActivityType.Click, OnSelectionActivityTypePropertyChanged));

        [SuppressMessage("Microsoft.Performance", "CA1822:MarkMembersAsStatic", Justification = "This is done for code organization purpose. Therefore, the hint is ignored.")]
        private static void OnSelectionActivityTypePropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is TargetPreviewControl control && control.DataContext is TargetPreviewViewModel viewModel)
            {
                if ((e.NewValue is SelectionActivityType newValue) && viewModel.SelectionActivityType != newValue)
                {
                    viewModel.SelectionActivityType = newValue;
                }
            }
        }

        public static readonly DependencyProperty UIAutomationScopeProperty = DependencyProperty.Register(nameof(UIAutomationScope), typeof(Contracts.IUIAutomationScopeDesignInfo), typeof(TargetPreviewControl), new FrameworkPropertyMetadata(OnUIAutomationScopePropertyChanged));

        [SuppressMessage("Microsoft.Performance", "CA1822:MarkMembersAsStatic", Justification = "This is done for code organization purpose. Therefore, the hint is ignored.")]
        private static void OnUIAutomationScopePropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is TargetPreviewControl control && control.DataContext is TargetPreviewViewModel viewModel)
            {
                // Unlike the other callbacks, this one forwards every change without comparing
                // first, including null and values of another type, which the as cast turns into
                // null.
                viewModel.CurrentScope = e.NewValue as Contracts.IUIAutomationScopeDesignInfo;
            }
        }

        public ITargetPreviewViewModel ViewModel => _viewModel;

        public ITargetAnchorable Target
        {
            get { return GetValue(TargetProperty) as ITargetAnchorable; }
            set
            {
                // SetValue runs OnTargetPropertyChanged synchronously, so the view model already
                // holds the new target when TargetUpdated fires; the event also fires when the
                // assigned value equals the current one.
                SetValue(TargetProperty, value);
                TargetUpdated?.Invoke(this, EventArgs.Empty);
            }
        }

        public System.Activities.Presentation.Model.ModelItem ModelItem
        {
            get { return GetValue(ModelItemProperty) as System.Activities.Presentation.Model.ModelItem; }
            set { SetValue(ModelItemProperty, value); }
        }

        public string IndicateButtonText
        {
            get { return GetValue(IndicateButtonTextProperty) as string; }
            set { SetValue(IndicateButtonTextProperty, value); }
        }

        public string TargetPropertyName
        {
            get { return GetValue(TargetPropertyNameProperty) as string; }
            set { SetValue(TargetPropertyNameProperty, value); }
        }

        public string InputElementPropertyName
        {
            get { return GetValue(InputElementPropertyNameProperty) as string; }
            set { SetValue(InputElementPropertyNameProperty, value); }
        }

        public string ScopeIdentityKey
        {
            get { return GetValue(ScopeIdentityKeyProperty) as string; }
            set { SetValue(ScopeIdentityKeyProperty, value); }
        }
        public bool IsTargetRequired
        {
            get { return (bool)GetValue(IsTargetRequiredProperty); }
            set { SetValue(IsTargetRequiredProperty, value); }
        }
        public SelectionActivityType SelectionActivityType
        {
            get { return (SelectionActivityType)GetValue(SelectionActivityTypeProperty); }
            set { SetValue(SelectionActivityTypeProperty, value); }
        }
        public Contracts.IUIAutomationScopeDesignInfo UIAutomationScope
        {
            get { return GetValue(UIAutomationScopeProperty) as Contracts.IUIAutomationScopeDesignInfo; }
            set { SetValue(UIAutomationScopeProperty, value); }
        }

        /// <summary>
        /// Lets XAML create the control without arguments; the control then gets a fresh view model
        /// of its own.
        /// </summary>
        public TargetPreviewControl() : this(new TargetPreviewViewModel())
        {

        }

        public TargetPreviewControl(TargetPreviewViewModel viewModel)
        {
            // InitializeComponent creates the named elements that the following lines use
            // (ButtonContextMenu, OptionsMenu, libraryObjectContainerControl), so it must run
            // first.
            InitializeComponent();

            _viewModel = viewModel;
            _viewModel.PropertyChanged += ViewModelPropertyChanged;
            // DataContext is set before any dependency property is assigned here, so the
            // TargetPropertyName write below already reaches the view model through its callback.
            DataContext = viewModel;
            // A context menu opens in its own popup and does not inherit DataContext from the
            // visual tree, so it is given the view model directly.
            ButtonContextMenu.DataContext = viewModel;

            // Set in code rather than as a metadata default, so the change callback runs and
            // pushes the name into the view model.
            TargetPropertyName = "Target";

            OptionsMenu.KeyUp += OnKeyUp;
            // The options context menu gets the handler too, because key events inside its popup
            // do not route through OptionsMenu.
            OptionsMenu.ContextMenu.KeyUp += OnKeyUp;
            libraryObjectContainerControl.ViewModel = _viewModel.LibraryObjectContainerViewModel;
        }

        /// <summary>
        /// The three library methods read libraryObjectContainerControl.ViewModel at call time; the
        /// constructor set it to the view model's LibraryObjectContainerViewModel. They return the
        /// tasks without awaiting them.
        /// </summary>
        internal System.Threading.Tasks.Task<bool> AddToLibrary()
        {
            return libraryObjectContainerControl.ViewModel.AddToLibraryAsync(true);
        }

        public System.Threading.Tasks.Task RefreshLibraryContent()
        {
            return libraryObjectContainerControl.ViewModel.RefreshLibraryContent();
        }

        public System.Threading.Tasks.Task UnlinkFromLibrary()
        {
            return libraryObjectContainerControl.ViewModel.ResetObjectLink();
        }

        public void OnKeyUp(object sender, KeyEventArgs args)
        {
            // The event is marked handled only when the view model reports that it processed the
            // key, so other keys keep routing.
            if (_viewModel.ProcessKey(args))
            {
                args.Handled = true;
            }
        }

        private void ViewModelPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Only Target is mirrored back; other view model changes do not update the control's
            // dependency properties.
            if (e.PropertyName == nameof(_viewModel.Target))
            {
                Target = _viewModel.Target;
            }
        }

        private void ScopesComboBoxOnDropDownOpened(object sender, EventArgs e)
        {
            ComboBox comboBox = sender as ComboBox;

            if (comboBox == null)
            {
                return;
            }

            // The scope list is rebuilt each time the drop-down opens, so it reflects the scopes
            // available at that moment.
            _viewModel.UpdateUIAutomationScopes();

            // The combo boxes are kept non-focusable while closed; focus is enabled and taken only
            // while a list is open.
            comboBox.Focusable = true;
            comboBox.Focus();
        }

        private void ScopesComboBoxOnDropDownClosed(object sender, EventArgs e)
        {
            ComboBox comboBox = sender as ComboBox;

            if (comboBox == null)
            {
                return;
            }

            // Focus returns to CurrentScopeIcon only for ChangeScopesComboBox; for any other combo
            // box routed here, focus is left where it is.
            comboBox.Focusable = false;

            if (comboBox == ChangeScopesComboBox)
            {
                CurrentScopeIcon.Focus();
            }
        }

        private void OpenScopesButtonOnClick(object sender, RoutedEventArgs e)
        {
            ScopesComboBox.IsDropDownOpen = true;
        }

        private void ScopesComboBoxOnSelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Resetting SelectedIndex to -1 below raises SelectionChanged again with no added
            // items, and this check ignores that second event.
            if (e.AddedItems.Count > 0)
            {
                // The combo box acts as a list of actions. AddedItems[0] is the chosen scope, and
                // an item of another type arrives as null. Clearing the selection afterwards lets
                // the same scope be picked again.
                _viewModel.IndicateInScope(e.AddedItems[0] as Contracts.IUIAutomationScopeDesignInfo);
                ScopesComboBox.SelectedIndex = -1;
            }
        }

        private void ChangeScopesComboBoxOnSelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (e.AddedItems.Count > 0)
            {
                // Same pattern as ScopesComboBoxOnSelectionChanged, but the chosen scope goes to
                // ChangeScope.
                _viewModel.ChangeScope(e.AddedItems[0] as Contracts.IUIAutomationScopeDesignInfo);
                ChangeScopesComboBox.SelectedIndex = -1;
            }
        }

        private void CurrentScopeIconClick(object sender, RoutedEventArgs e)
        {
            ChangeScopesComboBox.IsDropDownOpen = true;
        }

        private void OptionsMenuOnClick(object sender, RoutedEventArgs e)
        {
            _viewModel.ResetMenuItems();
        }

        private void ScopesComboBoxDropDownClosed(object sender, EventArgs e)
        {
            // Ugly fix so the open scopes button is focusable again
            ScopesComboBox.Focusable = false;
            // ScopesComboBox is made non-focusable first so it does not keep focus, and
            // Keyboard.Focus then moves keyboard focus straight to OpenScopesButton once the list
            // closes.
            Keyboard.Focus(OpenScopesButton);
        }
    }
}
