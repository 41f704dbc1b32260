/*
 * WPF content control that hosts a LibraryObjectContainerViewModel. It forwards drag-and-drop
 * events to the view model's ObjectViewModel, and binds named parts of its template in code.
 * Setting ViewModel disposes a different previous instance, applies the template and rebuilds the
 * bindings. A template part that cannot be found is skipped. Loaded asks the view model to refresh
 * its library content. Clicks on the link buttons and the disabled icon run view model actions
 * through the dispatcher at Input priority.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Media;
using System.Windows.Shapes;
using System.Windows.Threading;
using UiPath.Shared.ObjectLibrary.ViewModels;

namespace UiPath.Shared.ObjectLibrary
{
    public class LibraryObjectContainerControl : ContentControl
    {
        /// <summary>
        /// Owned by this control: it is disposed when replaced by a different instance.
        /// </summary>
        LibraryObjectContainerViewModel _viewModel;

        internal LibraryObjectContainerViewModel ViewModel
        {
            get
            {
                return _viewModel;
            }
            set
            {
                // The ReferenceEquals check keeps an instance from being disposed when it is
                // assigned again.
                if (_viewModel != null && !ReferenceEquals(_viewModel, value))
                    _viewModel.Dispose();
                _viewModel = value;
                // The template must be applied before RecreateBindings, because that method finds
                // its parts through Template.FindName.
                this.ApplyTemplate();
                RecreateBindings();
            }
        }

        public LibraryObjectContainerControl()
        {
            // Drag events are raised for this element only when AllowDrop is true.
            AllowDrop = true;
            // Tunnelling Preview events reach this control before its children handle the drag.
            PreviewDragLeave += Grid_PreviewDragLeave;
            PreviewDrop += Grid_PreviewDrop;
            PreviewDragOver += Grid_PreviewDragOver;

            Loaded += LibraryObjectContainerControl_Loaded;
            Unloaded += LibraryObjectContainerControl_Unloaded;
        }

        private void LibraryObjectContainerControl_Unloaded(object sender, RoutedEventArgs e)
        {
            // The view model is kept while the control is out of the visual tree, so a control
            // that is loaded again can still use it. It is disposed when ViewModel is reassigned.
        }

        private void LibraryObjectContainerControl_Loaded(object sender, RoutedEventArgs e)
        {
            // The task is passed to DoNotAwait instead of being awaited, so the Loaded handler
            // returns at once. Nothing happens when no view model is set yet.
            ViewModel?.RefreshLibraryContent().DoNotAwait();
        }

        //drag drop handlers

        protected void Grid_PreviewDragLeave(object sender, DragEventArgs e)
        {
            // Drag events that arrive before a view model or its ObjectViewModel exists are
            // ignored.
            ViewModel?.ObjectViewModel?.Grid_PreviewDragLeave(sender, e);
        }
        protected void Grid_PreviewDrop(object sender, DragEventArgs e)
        {
            ViewModel?.ObjectViewModel?.Grid_PreviewDrop(sender, e);
        }
        protected void Grid_PreviewDragOver(object sender, DragEventArgs e)
        {
            ViewModel?.ObjectViewModel?.Grid_PreviewDragOver(sender, e);
        }

        void RecreateBindings()
        {
            // this prevents from triggering an exception if called before ViewModel is set
            if (ViewModel == null)
                return;

            // The source is set explicitly, so these bindings do not depend on the control's
            // DataContext.
            Binding b = new Binding("DropHereText") { Source = ViewModel.ObjectViewModel.DropModel };
            (Template?.FindName("dropHereText", this) as TextBlock)?.SetBinding(TextBlock.TextProperty, b);

            // The link button is visible only while ShowObjectLinkedIcon is true, and is collapsed
            // otherwise.
            b = new Binding("ShowObjectLinkedIcon")
            {
                Source = ViewModel.ObjectViewModel,
                Converter = new BoolToVisibilityConverter
                {
                    True = Visibility.Visible,
                    False = Visibility.Collapsed
                },
            };
            var linkButton = Template?.FindName("showObjectLinkButton", this) as Button;
            if (linkButton != null)
            {
                linkButton.SetBinding(VisibilityProperty, b);
                linkButton.Click += (sender, e) =>
                {
                    ExecuteOnInputPriority(() =>
                    {
                        ViewModel.FocusReference();
                    });
                };
            }

            var linkIcon = Template?.FindName("showObjectLinkIcon", this) as Rectangle;
            if (linkIcon != null)
            {
                // The brush resource name comes from the view model's IconPackage with isOn true.
                // FindResource throws when no resource of that name exists.
                linkIcon.Fill = (Brush)FindResource(ThemeHelper.ConstructIconResourceName(ViewModel.IconPackage, isOn: true));
            }

            // The same Binding object is applied to both the not-linked button and the disabled
            // icon, so both show and hide together.
            b = new Binding("ShowObjectLinkedDisabledIcon")
            {
                Source = ViewModel.ObjectViewModel,
                Converter = new BoolToVisibilityConverter
                {
                    True = Visibility.Visible,
                    False = Visibility.Collapsed
                },
            };
            var notLinkedButton = Template?.FindName("showObjectNotLinkedButton", this) as Button;
            if (notLinkedButton != null)
            {
                notLinkedButton.SetBinding(VisibilityProperty, b);
                notLinkedButton.Click += (sender, e) =>
                {
                    ExecuteOnInputPriority(() =>
                    {
                        ViewModel.AddToLibrary();
                    });
                };
            }

            var disabledLink = Template?.FindName("showObjectLinkIconDisabled", this) as Rectangle;
            if (disabledLink != null)
            {
                disabledLink.Fill = (Brush)FindResource(ThemeHelper.ConstructIconResourceName(ViewModel.IconPackage, isOn: false));
                disabledLink.SetBinding(VisibilityProperty, b);
                // A Rectangle has no Click event, so a mouse press on the disabled icon triggers
                // the same focus action as the link button.
                disabledLink.MouseDown += (sender, e) =>
                {
                    ExecuteOnInputPriority(() =>
                    {
                        ViewModel.FocusReference();
                    });
                };
            }

            // Hidden, not Collapsed, keeps the drop grid's layout space while no drag is shown.
            b = new Binding("IsDragDropViewVisible")
            {
                Source = ViewModel.ObjectViewModel.DropModel,
                Converter = new BoolToVisibilityConverter
                {
                    True = Visibility.Visible,
                    False = Visibility.Hidden
                },
            };
            (Template?.FindName("dropHereGrid", this) as Grid)?.SetBinding(VisibilityProperty, b);

            // This is the inverse of the previous binding, so exactly one of dropHereGrid and
            // contentGrid is visible. Both keep their size while hidden.
            b = new Binding("IsDragDropViewVisible")
            {
                Source = ViewModel.ObjectViewModel.DropModel,
                Converter = new BoolToVisibilityConverter
                {
                    True = Visibility.Hidden,
                    False = Visibility.Visible
                },
            };
            (Template?.FindName("contentGrid", this) as Grid)?.SetBinding(VisibilityProperty, b);

            b = new Binding("ToolTipNotLinked") { Source = ViewModel.ObjectViewModel };
            (Template?.FindName("iconTooltipDisabled", this) as TextBlock)?.SetBinding(TextBlock.TextProperty, b);

            // ToolTipLinked feeds an ItemsControl, so the linked tooltip can list several entries.
            b = new Binding("ToolTipLinked") { Source = ViewModel.ObjectViewModel };
            (Template?.FindName("tooltipItemsControl", this) as ItemsControl)?.SetBinding(ItemsControl.ItemsSourceProperty, b);
        }

        void ExecuteOnInputPriority(Action action)
        {
            // Invoke is synchronous: the action runs on the control's dispatcher thread at Input
            // priority, and the caller waits until it finishes.
            Dispatcher.Invoke(action, DispatcherPriority.Input);
        }
    }
}
