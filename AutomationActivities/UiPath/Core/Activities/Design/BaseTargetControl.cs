using System;
using System.Activities;
using System.Activities.Presentation;
using System.Activities.Presentation.Model;
using System.ComponentModel;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using UiPath.Core.Activities.Design.Controls;
using UiPath.UIAutomationNext.Activities.Design.Services;
using UiPath.UIAutomationNext.Activities.Design.Services.Contracts;
using UiPath.UIAutomationNext.Activities.Design.ViewModels;

namespace UiPath.Core.Activities.Design
{
    /// <summary>
    /// The part of a classic activity's designer that picks its target on the screen: it indicates
    /// an element (or an image, or a window), writes the element's selector into the activity's
    /// Target, and lets the derived controls add what their activity needs (screenshot, items,
    /// image, file name...). The commands of the options menu (indicate, edit selector, add to the
    /// object library) are bound here.
    /// </summary>
    public class BaseTargetControl : UserControl, INotifyPropertyChanged
    {
        public static readonly DependencyProperty ModelItemProperty =
            DependencyProperty.Register(nameof(ModelItem), typeof(ModelItem), typeof(BaseTargetControl));

        public BaseTargetControl()
        {
            CommandBindings.Add(new CommandBinding(SelectorCommands.Indicate, IndicateExecuted, CanIndicate));
            CommandBindings.Add(new CommandBinding(SelectorCommands.EditSelector, EditSelectorExecuted, CanEditSelector));
            CommandBindings.Add(new CommandBinding(SelectorCommands.AddToLibrary, (s, e) => AddToLibraryExecuted(s, e)));
        }

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Raised with the indicated element before the activity is changed; a handler that sets
        /// Cancel keeps the activity as it was.
        /// </summary>
        public event EventHandler<IndicateEventArgs> IndicateOnScreenUpdated;

        /// <summary>
        /// Raised when an indication ends: with the element written into the activity, or with
        /// null when the indication was cancelled or rejected.
        /// </summary>
        public event EventHandler<UiElement> IndicateOnScreenCompleted;

        /// <summary>
        /// The activity being designed. Unless set, it is the model item of the designer that holds
        /// this control (its data context).
        /// </summary>
        public ModelItem ModelItem
        {
            get => (ModelItem)GetValue(ModelItemProperty)
                   ?? (DataContext as WorkflowViewElement)?.ModelItem
                   ?? DataContext as ModelItem;
            set => SetValue(ModelItemProperty, value);
        }

        /// <summary>
        /// The activity's Target (selector, clipping region, informative screenshot...), or null
        /// while the activity has none. An activity without a Target property (a trigger, a window
        /// scope) holds those itself and is its own target.
        /// </summary>
        public ModelItem TargetModelItem => ModelItem?.Properties.Find(TargetPropertyName) is { } target ? target.Value : ModelItem;

        /// <summary>
        /// What an indication picks: an element, a window, an image's scope...
        /// </summary>
        public SelectionType SelectionType { get; set; } = SelectionType.UiElement;

        /// <summary>
        /// Whether the informative screenshot is cropped with some room around the element.
        /// </summary>
        public bool ExpandImage { get; set; }

        /// <summary>
        /// The object library's search for an object that stands for the indicated element
        /// (true: reused, false: declined, null: none found). Set by the derived controls once their
        /// library view model exists.
        /// </summary>
        public Func<object, Task<bool?>> TryReuseObjectFromLibrary { get; set; }

        internal Lazy<IWindowService> WindowService { get; } = new(() => ServiceResolver.Instance.Get<IWindowService>());

        internal Lazy<IObjectRepositoryDropService> ObjectRepositoryDropService { get; } = new(() => ServiceResolver.Instance.Get<IObjectRepositoryDropService>());

        protected virtual string TargetPropertyName => "Target";

        protected void NotifyPropertyChanged(string propertyName)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        /// <summary>
        /// Puts the given target (one taken from the object library, say) into the activity.
        /// </summary>
        public void SetTarget(Target target)
        {
            ModelItem?.Properties.Find(TargetPropertyName)?.SetValue(target);
        }

        /// <summary>
        /// Lets the user indicate the target and writes it into the activity; false when nothing
        /// was written.
        /// </summary>
        public Task<bool> IndicateAndUpdateTargetAsync() => SelectFromScreenAsync(SelectionType);

        /// <summary>
        /// Writes the indicated element into the activity. The derived controls first call this
        /// and go on only when it gives true. The element's selector goes into the Target: relative
        /// to the container's selector inside a container activity, whole otherwise.
        /// </summary>
        /// <param name="node">The indicated element.</param>
        /// <param name="image">The image taken while indicating, for the image activities.</param>
        public virtual bool ModifyActivity(UiElement node, Image image = null)
        {
            if (node == null || ModelItem == null)
            {
                return false;
            }

            var args = new IndicateEventArgs(node);
            IndicateOnScreenUpdated?.Invoke(this, args);
            if (args.Cancel || !ValidateNode(node))
            {
                return false;
            }

            var targetProperty = ModelItem.Properties.Find(TargetPropertyName);
            if (targetProperty != null && targetProperty.Value == null)
            {
                targetProperty.SetValue(new Target());
            }

            var selector = node.Selector;
            var parentSelector = TargetHelper.GetParentSelector(ModelItem);
            if (!string.IsNullOrEmpty(parentSelector))
            {
                selector = node.ComputePartialSelector(new Selector(parentSelector));
            }

            TargetModelItem.Properties["Selector"]?.SetValue(new InArgument<string>(selector.ToString()));
            TargetHelper.UpdateDisplayName(ModelItem, node);
            return true;
        }

        /// <summary>
        /// Whether the indicated element suits the activity; the derived controls reject some.
        /// </summary>
        protected virtual bool ValidateNode(UiElement node) => true;

        /// <summary>
        /// Lets the object library handle an activity whose target stands for a library object
        /// (true: handled, nothing more to do). Without a library nothing is handled.
        /// </summary>
        protected virtual Task<bool> HandleLinkedObjectAsync(bool isReindicating) => Task.FromResult(false);

        protected virtual void AddToLibraryExecuted(object sender, ExecutedRoutedEventArgs e)
        {
        }

        /// <summary>
        /// Shows the activity's informative screenshot in a larger window.
        /// </summary>
        protected virtual void DisplayImage()
        {
            var screenshot = TargetModelItem?.Properties.Find("InformativeScreenshot")?.ComputedValue as string;
            if (!string.IsNullOrEmpty(screenshot))
            {
                ImageViewModel.Show(screenshot);
            }
        }

        /// <summary>
        /// Lets the user pick what the selection type asks for and writes it into the activity in
        /// one editing scope, so that an undo takes it back whole. An image grab (a region that
        /// must not be empty) also gives the image taken while selecting.
        /// </summary>
        /// <param name="selectionType">What to pick.</param>
        /// <param name="isMinimizedRequired">Whether the design host steps aside while the user picks.</param>
        /// <param name="enableWindowMode">Whether whole windows may be picked.</param>
        protected async Task<bool> SelectFromScreenAsync(SelectionType selectionType, bool isMinimizedRequired = true, bool enableWindowMode = false)
        {
            UiElement node = null;
            var updated = false;
            try
            {
                Image image = null;
                if (selectionType == SelectionType.NotEmptyAndWindowSelect)
                {
                    node = UiElement.SelectNodeWithSnapshot(ref image, topLevelOnly: false, delay: 0);
                }
                else
                {
                    node = await UISelection.SelectAsync(selectionType, SelectionOptions.Validate, GetElementPurpose(selectionType), isMinimizedRequired, enableWindowMode);
                }

                if (node == null)
                {
                    return false;
                }

                using (var scope = ModelItem.BeginEdit(Properties.UiPath_Core_Activities_Design.IndicateOnScreen))
                {
                    updated = ModifyActivity(node, image);
                    if (updated)
                    {
                        scope.Complete();
                    }
                    else
                    {
                        scope.Revert();
                    }
                }

                return updated;
            }
            finally
            {
                IndicateOnScreenCompleted?.Invoke(this, updated ? node : null);
            }
        }

        private static ElementPurpose GetElementPurpose(SelectionType selectionType) =>
            selectionType == SelectionType.Window || selectionType == SelectionType.Informative
                ? ElementPurpose.WindowOnly
                : ElementPurpose.Default;

        private void CanIndicate(object sender, CanExecuteRoutedEventArgs e)
        {
            e.CanExecute = ModelItem != null;
        }

        private async void IndicateExecuted(object sender, ExecutedRoutedEventArgs e)
        {
            try
            {
                if (await HandleLinkedObjectAsync(true))
                {
                    return;
                }

                await SelectFromScreenAsync(SelectionType);
            }
            catch (Exception ex)
            {
                AppLog.Instance.Info(ex.Message);
                WindowService.Value.ShowError(ex.Message);
            }
        }

        private void CanEditSelector(object sender, CanExecuteRoutedEventArgs e)
        {
            e.CanExecute = TargetModelItem?.Properties.Find("Selector") != null;
        }

        private void EditSelectorExecuted(object sender, ExecutedRoutedEventArgs e)
        {
            new SelectorEditor().ShowDialog(TargetModelItem);
        }
    }
}
