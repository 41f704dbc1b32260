/*
 * Designer that lets the user pick a DLL, then a public type in it, then a method of that type,
 * storing each choice in the model item as an InArgument<string>. Choices cascade through
 * ModelItemPropertyChanged: a new AssemblyPath resets TypeName to the first listed type, a new
 * TypeName resets MethodName to the method at index 0, and a new MethodName rebuilds the Arguments
 * dictionary. Combobox selections are turned back into names by index through
 * AssemblyReflectionHelper, so the helper's list order must match the items shown. Errors are
 * reported in a message box, and the dependent property is cleared.
 */
namespace UiPath.Core.Activities.Design;

using System;
using System.Activities;
using System.Activities.Presentation;
using System.Activities.Presentation.Model;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Threading;
using UiPath.Activities.Presentation;
using UiPath.Shared.Activities;
using UiPath.Shared.Activities.Design;
using UiPath.UIAutomationNext.Activities.Design.Controls;

public partial class InjectDotNetCodeDesigner : ActivityDesigner
{
    /// <summary>
    /// WPF can raise Loaded more than once, for example when the designer re-enters the visual
    /// tree, so this flag keeps the event handlers from being subscribed twice.
    /// </summary>
    bool _isLoaded;

    public InjectDotNetCodeDesigner()
    {
        InitializeComponent();
    }

    private void OnLoaded(object sender, RoutedEventArgs e)
    {
        if (!_isLoaded)
        {
            _isLoaded = true;
            // Only the combobox lists are filled here, without writing default values, so a saved
            // TypeName and MethodName survive when the workflow is reopened; the overwriting
            // Initialize* methods run only on later property changes.
            LoadTypeComboboxItems();
            LoadMethodComboboxItems();
            ModelItem.PropertyChanged += ModelItemPropertyChanged;
            // Clicking the button of either combobox reports a stored load failure for the
            // selected assembly.
            TypeNameComboboxControl.Button.Click += CheckAssemblyLoadingError;
            MethodNameComboboxControl.Button.Click += CheckAssemblyLoadingError;
        }
    }

    private void CheckAssemblyLoadingError(object sender, RoutedEventArgs e)
    {
        try
        {
            var assembly = AssemblyReflectionHelper.GetCachedAssembly(AssemblyPath);
            // A LoadException gets the localized assembly-loading prefix, while exceptions thrown
            // by the helper itself are shown by their bare message.
            if (assembly.LoadException != null)
            {
                MessageBox.Show(Properties.UiPath_Core_Activities_Design.AssemblyLoadingError + " " + assembly.LoadException.Message, Properties.UiPath_Core_Activities_Design.MessageBoxErrorCaption, MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }
        catch (Exception ex)
        {
            MessageBoxEx.Show(ex.Message, Properties.UiPath_Core_Activities_Design.MessageBoxErrorCaption, MessageBoxButton.OK, MessageBoxImage.Error);
        }
    }

    private void ModelItemPropertyChanged(object sender, PropertyChangedEventArgs e)
    {
        // Each branch handles one step of the cascade, and the SetValue inside it raises the next
        // property change, so one new assembly path ripples down to Arguments.
        if (e.PropertyName is "AssemblyPath")
        {
            InitializeDefaultType();
            return;
        }

        if (e.PropertyName is "TypeName")
        {
            InitializeDefaultMethod();
            return;
        }

        if (e.PropertyName is "MethodName")
            InitializeDefaultArguments();
    }

    /// <summary>
    /// These are read from the model on every access, so they always reflect the latest value set
    /// by any handler.
    /// </summary>
    private string TypeName => (ModelItem?.Properties["TypeName"].ComputedValue as InArgument<string>).GetInArgumentValue();
    private string AssemblyPath => (ModelItem?.Properties["AssemblyPath"].ComputedValue as InArgument<string>).GetInArgumentValue();
    private string MethodName => (ModelItem?.Properties["MethodName"].ComputedValue as InArgument<string>).GetInArgumentValue();

    /// <summary>
    /// The localized description and the "*.dll" pattern form the description|pattern pair that
    /// file dialog filters use.
    /// </summary>
    public string AssemblyFilter => Properties.UiPath_Core_Activities_Design.AssemblyFilter + "|*.dll";

    private void EditArgsButtonClick(object sender, RoutedEventArgs e)
    {
        var dynamicArgumentScope = new DynamicArgumentDesignerOptions { Title = Properties.UiPath_Core_Activities_Design.ArgumentsText };
        var childArguments = ModelItem.Properties["Arguments"].Dictionary;
        // The editing scope groups all dialog edits, so OK commits them as one change and Cancel
        // reverts every edit made in the dialog.
        using (var editingScope = childArguments.BeginEdit("ChildArgumentEditing"))
        {
            if (DynamicArgumentDialog.ShowDialog(ModelItem, childArguments, Context, ModelItem.View, dynamicArgumentScope))
            {
                editingScope.Complete();
            }
            else
            {
                editingScope.Revert();
            }
        }
        // Focus is restored at ContextIdle priority, after the dialog has closed and pending
        // layout work has run.
        Dispatcher.Invoke(() => Keyboard.Focus(EditArgsButton), DispatcherPriority.ContextIdle);
    }

    private void TypeNameSelectionChanged(object sender, RoutedEventArgs e)
    {
        try
        {
            if (e.OriginalSource is ComboBox control)
            {
                // The selected index is passed instead of the text, so the helper must resolve it
                // against the same order that GetPublicTypes gave the combobox. Setting TypeName
                // then runs InitializeDefaultMethod through the property-change handler.
                var argument = AssemblyReflectionHelper.GetPublicType(AssemblyPath, control.SelectedIndex);
                ModelItem.Properties["TypeName"].SetValue(new InArgument<string>(argument));
            }
        }
        catch (Exception ex)
        {
            MessageBoxEx.Show(ex.Message, Properties.UiPath_Core_Activities_Design.MessageBoxErrorCaption, MessageBoxButton.OK, MessageBoxImage.Error);
        }
    }

    private void MethodNameSelectionChanged(object sender, RoutedEventArgs e)
    {
        try
        {
            if (e.OriginalSource is ComboBox control)
            {
                // Setting MethodName here in turn triggers InitializeDefaultArguments, which
                // replaces the Arguments dictionary.
                var argument = AssemblyReflectionHelper.GetMethodName(AssemblyPath, TypeName, control.SelectedIndex);
                ModelItem.Properties["MethodName"].SetValue(new InArgument<string>(argument));
            }
        }
        catch (Exception ex)
        {
            MessageBoxEx.Show(ex.Message, Properties.UiPath_Core_Activities_Design.MessageBoxErrorCaption, MessageBoxButton.OK, MessageBoxImage.Error);
        }
    }

    private void SelectAssemblyControlFileSelected(object sender, RoutedEventArgs e)
    {
        try
        {
            if (e is FileSelectedRoutedEventArgs fsre)
            {
                var argument = fsre.Path;
                // Storing the path starts the whole cascade, beginning with InitializeDefaultType.
                ModelItem.Properties["AssemblyPath"].SetValue(new InArgument<string>(argument));
            }
        }
        catch (Exception ex)
        {
            MessageBoxEx.Show(ex.Message, Properties.UiPath_Core_Activities_Design.MessageBoxErrorCaption, MessageBoxButton.OK, MessageBoxImage.Error);
        }
    }

    private void LoadTypeComboboxItems()
    {
        try
        {
            // An empty list, rather than a null one, leaves the combobox empty but still bound.
            if (string.IsNullOrEmpty(AssemblyPath))
            {
                TypeNameComboboxControl.SetCurrentValue(ComboboxControl.ItemsSourceProperty, new List<string>());
                return;
            }
            var names = AssemblyReflectionHelper.GetPublicTypes(AssemblyPath);
            TypeNameComboboxControl.SetCurrentValue(ComboboxControl.ItemsSourceProperty, names);
        }
        catch
        {
            // The failure is swallowed here without a message, because this runs on Loaded and
            // only fills the list.
            TypeNameComboboxControl.SetCurrentValue(ComboboxControl.ItemsSourceProperty, new List<string>());
        }
    }

    private void LoadMethodComboboxItems()
    {
        try
        {
            if (string.IsNullOrEmpty(AssemblyPath))
            {
                MethodNameComboboxControl.SetCurrentValue(ComboboxControl.ItemsSourceProperty, new List<string>());
                return;
            }
            // Methods depend on the current TypeName, so an empty or stale type name leads to the
            // empty list in the catch branch.
            var methods = AssemblyReflectionHelper.GetPublicStaticMethodSignatures(AssemblyPath, TypeName);
            MethodNameComboboxControl.SetCurrentValue(ComboboxControl.ItemsSourceProperty, methods);
        }
        catch
        {
            MethodNameComboboxControl.SetCurrentValue(ComboboxControl.ItemsSourceProperty, new List<string>());
        }
    }

    private void InitializeDefaultType()
    {
        try
        {
            if (string.IsNullOrEmpty(AssemblyPath))
            {
                ModelItem.Properties["TypeName"].SetValue(new InArgument<string>(""));
                TypeNameComboboxControl.SetCurrentValue(ComboboxControl.ItemsSourceProperty, new List<string>());
                return;
            }
            // If the assembly exposes types [A, B], TypeName becomes "A" and the list shows [A,
            // B]. If it exposes none, TypeName becomes "" and the list is empty.
            var names = AssemblyReflectionHelper.GetPublicTypes(AssemblyPath);
            if (names.Count > 0)
            {
                ModelItem.Properties["TypeName"].SetValue(new InArgument<string>(names[0]));
                TypeNameComboboxControl.SetCurrentValue(ComboboxControl.ItemsSourceProperty, names);
            }
            else
            {
                ModelItem.Properties["TypeName"].SetValue(new InArgument<string>(""));
                TypeNameComboboxControl.SetCurrentValue(ComboboxControl.ItemsSourceProperty, new List<string>());
            }
        }
        catch (Exception ex)
        {
            MessageBoxEx.Show(ex.Message, Properties.UiPath_Core_Activities_Design.MessageBoxErrorCaption, MessageBoxButton.OK, MessageBoxImage.Error);
            ModelItem.Properties["TypeName"].SetValue(new InArgument<string>(""));
            TypeNameComboboxControl.SetCurrentValue(ComboboxControl.ItemsSourceProperty, new List<string>());
        }
    }

    private void InitializeDefaultMethod()
    {
        try
        {
            if (string.IsNullOrEmpty(AssemblyPath) || string.IsNullOrEmpty(TypeName))
            {
                ModelItem.Properties["MethodName"].SetValue(new InArgument<string>(""));
                MethodNameComboboxControl.SetCurrentValue(ComboboxControl.ItemsSourceProperty, new List<string>());
                return;
            }
            // Index 0 matches the first entry of the signature list loaded just below, so the
            // default method and the combobox agree.
            var methodName = AssemblyReflectionHelper.GetMethodName(AssemblyPath, TypeName, 0);
            ModelItem.Properties["MethodName"].SetValue(new InArgument<string>(methodName));
            var methods = AssemblyReflectionHelper.GetPublicStaticMethodSignatures(AssemblyPath, TypeName);
            MethodNameComboboxControl.SetCurrentValue(ComboboxControl.ItemsSourceProperty, methods);
        }
        catch (Exception ex)
        {
            MessageBoxEx.Show(ex.Message, Properties.UiPath_Core_Activities_Design.MessageBoxErrorCaption, MessageBoxButton.OK, MessageBoxImage.Error);
            ModelItem.Properties["MethodName"].SetValue(new InArgument<string>(""));
            MethodNameComboboxControl.SetCurrentValue(ComboboxControl.ItemsSourceProperty, new List<string>());
        }
    }

    private void InitializeDefaultArguments()
    {
        try
        {
            // If any of the three names is missing, Arguments is reset to an empty dictionary.
            if (string.IsNullOrEmpty(AssemblyPath) || string.IsNullOrEmpty(TypeName) || string.IsNullOrEmpty(MethodName))
            {
                ModelItem.Properties["Arguments"].SetValue(new System.Collections.Generic.Dictionary<string, Argument>());
                return;
            }

            // The whole dictionary is replaced, so arguments the user edited through
            // EditArgsButtonClick are lost when the method changes.
            ModelItem.Properties["Arguments"].SetValue(AssemblyReflectionHelper.GetMethodArguments(AssemblyPath, TypeName, MethodName));
        }
        catch (Exception ex)
        {
            MessageBoxEx.Show(ex.Message, Properties.UiPath_Core_Activities_Design.MessageBoxErrorCaption, MessageBoxButton.OK, MessageBoxImage.Error);
            ModelItem.Properties["Arguments"].SetValue(new System.Collections.Generic.Dictionary<string, Argument>());
        }
    }
}
