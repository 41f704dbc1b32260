/*
 * Designer control that, after an element is indicated, writes what it learned about that element
 * into the activity's model item and links the target to an object library. ModifyActivity first
 * runs the base update. It then fills ClippingRegion, CursorPosition, Items, Item or
 * MultipleItems, and the FindChildren Filter from the indicated UiElement, but only those the
 * activity actually exposes. Next it stores an informative screenshot, and last it lets each
 * ancestor IUpdateableElementDesigner react. Library commands and the public library methods
 * forward to libraryObjectContainerControl.ViewModel, which the Loaded handler creates if missing,
 * so they rely on Loaded having run. Options menu entries are found, shown, re-iconed or removed
 * by their command.
 */
using System;
using System.Activities;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Shapes;
using UiPath.Core;
using UiPath.Core.Activities.Design.Properties;
using UiPath.Core.Activities.Design.ViewModels;
using UiPath.Core.Activities.Designers.Contracts;
using UiPath.Shared.ObjectLibrary;
using UiPath.UIAutomationNext.Activities.Design.Services;
using UiPath.UIAutomationNext.Contracts;
using UiPath.Shared.Activities.Services;
using System.Activities.Presentation.Model;
using System.Threading.Tasks;

namespace UiPath.Core.Activities.Design
{
    public partial class TargetSelectorControl : BaseTargetControl
    {
        /// <summary>
        /// Tooltip text is the localized note and its explanation joined by a newline; the setter
        /// raises no notification when the value is unchanged.
        /// </summary>
        private string _toolTipInformativeNote = Properties.UiPath_Core_Activities_Design.ToolTipInformativeNote + "\n" + Properties.UiPath_Core_Activities_Design.ToolTipInformativeExplination;

        public string ToolTipInformativeNote
        {
            get => _toolTipInformativeNote;
            set
            {
                if (_toolTipInformativeNote == value)
                    return;
                _toolTipInformativeNote = value;
                NotifyPropertyChanged(nameof(ToolTipInformativeNote));
            }
        }

        /// <summary>
        /// Read once in the Loaded handler to choose SelectionType.Window or
        /// SelectionType.UiElement; changes after loading do not update SelectionType.
        /// </summary>
        public static readonly DependencyProperty SelectWindowProperty =
            DependencyProperty.Register("SelectWindow", typeof(bool), typeof(TargetSelectorControl));

        public bool SelectWindow
        {
            get => (bool)GetValue(SelectWindowProperty);
            set => SetValue(SelectWindowProperty, value);
        }

        /// <summary>
        /// Handler for informative screenshot. Parameter is the element found
        /// when indicating on screen.
        /// </summary>
        public Action<UiElement> InformativeScreenshotHandler;

        /// <summary>
        /// The callback copies each new value onto ImageViewer.Height; it only fires on change, so
        /// until ImageHeight is first set the viewer keeps the height its XAML gives it.
        /// </summary>
        public static readonly DependencyProperty ImageHeightProperty =
            DependencyProperty.Register(nameof(ImageHeight), typeof(double), typeof(TargetSelectorControl),
                new FrameworkPropertyMetadata(OnImageHeightPropertyChanged));

        public double ImageHeight
        {
            get => (double)GetValue(ImageHeightProperty);
            set => SetValue(ImageHeightProperty, value);
        }

        private static void OnImageHeightPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var ctrl = (TargetSelectorControl)d;
            ctrl.ImageViewer.Height = (double)e.NewValue;
        }

        /// <summary>
        /// Same pattern as ImageHeight: each new value is copied onto InformativeImage.Stretch,
        /// which keeps its XAML setting until this is first set.
        /// </summary>
        public static readonly DependencyProperty ImageStretchProperty =
            DependencyProperty.Register(nameof(ImageStretch), typeof(Stretch), typeof(TargetSelectorControl),
                new FrameworkPropertyMetadata(OnImageStretchPropertyChanged));

        public Stretch ImageStretch
        {
            get => (Stretch)GetValue(ImageStretchProperty);
            set => SetValue(ImageStretchProperty, value);
        }

        /// <summary>
        /// Message shown when items cannot be read from the indicated element; defaults to the
        /// localized ControlSelectItemErrorText.
        /// </summary>
        public static readonly DependencyProperty ItemsErrorTextProperty =
            DependencyProperty.Register(nameof(ItemsErrorText), typeof(string), typeof(TargetSelectorControl), new PropertyMetadata(Properties.UiPath_Core_Activities_Design.ControlSelectItemErrorText));

        public string ItemsErrorText
        {
            get => (string)GetValue(ItemsErrorTextProperty);
            set => SetValue(ItemsErrorTextProperty, value);
        }

        /// <summary>
        /// Resolved once for the type; IsObjectRepositoryIconVisible queries its flags on every
        /// read.
        /// </summary>
        private static readonly IStudioService s_StudioService = UiPath.UIAutomationNext.Activities.Design.Services.ServiceResolver.Instance.Get<IStudioService>();

        /// <summary>
        /// A change here only raises a change notification for IsObjectRepositoryIconVisible, since
        /// that computed property has no storage of its own.
        /// </summary>
        public static readonly DependencyProperty IsObjectRepositoryEnabledProperty =
            DependencyProperty.Register(nameof(IsObjectRepositoryEnabled), typeof(bool), typeof(TargetSelectorControl),
                new FrameworkPropertyMetadata(IsObjectRepositoryEnabledPropertyChanged));

        public bool IsObjectRepositoryEnabled
        {
            get => (bool)GetValue(IsObjectRepositoryEnabledProperty);
            set => SetValue(IsObjectRepositoryEnabledProperty, value);
        }

        /// <summary>
        /// True only when enabled on this control and the studio service reports repository support
        /// without read-only mode; the service flags are not observed, so
        /// UpdateObjectRepositoryIconVisibility must be called when they change.
        /// </summary>
        public bool IsObjectRepositoryIconVisible => IsObjectRepositoryEnabled && s_StudioService.IsObjectRepositorySupported && !s_StudioService.IsObjectRepositoryReadOnly;

        /// <summary>
        /// A non-null rectangle becomes the icon of the Indicate menu item; setting null leaves the
        /// current icon in place.
        /// </summary>
        public static readonly DependencyProperty IndicateOnScreenIconProperty = DependencyProperty.Register(
            nameof(IndicateOnScreenIcon), typeof(Rectangle), typeof(TargetSelectorControl),
            new FrameworkPropertyMetadata(OnIndicateOnScreenIconPropertyChanged));

        public Rectangle IndicateOnScreenIcon
        {
            get => (Rectangle)GetValue(IndicateOnScreenIconProperty);
            set => SetValue(IndicateOnScreenIconProperty, value);
        }

        private static void OnImageStretchPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var ctrl = (TargetSelectorControl)d;
            ctrl.InformativeImage.Stretch = (Stretch)e.NewValue;
        }

        private static void OnIndicateOnScreenIconPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var control = (TargetSelectorControl)d;
            if (e.NewValue != null)
            {
                control.UpdateIcon(SelectorCommands.Indicate, (Rectangle)e.NewValue);
            }
        }

        private static void IsObjectRepositoryEnabledPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var control = (TargetSelectorControl)d;
            control.UpdateObjectRepositoryIconVisibility();
        }

        public TargetSelectorControl()
        {
            InitializeComponent();

            // The menu is opened from OptionsButton_Click by setting IsOpen rather than by
            // right-click, so it is given the button as the element to position itself against.
            OptionsButton.ContextMenu.PlacementTarget = OptionsButton;

            // Show and unlink are bound here; AddToLibrary is handled through the overridden
            // AddToLibraryExecuted.
            CommandBindings.Add(new CommandBinding(SelectorCommands.ShowInLibrary, ShowInLibraryExecuted));
            CommandBindings.Add(new CommandBinding(SelectorCommands.UnlinkFromLibrary, UnlinkFromLibraryExecuted));

            Loaded += (s, e) =>
            {
                // Compute whether the targeted element is the screen or a window.
                SelectionType = SelectWindow ? SelectionType.Window : SelectionType.UiElement;
                // A view model assigned beforehand is kept; only a missing one is created, and its
                // TryReuseObjectFromLibrary is then copied onto this control.
                libraryObjectContainerControl.ViewModel ??= new TargetObjectContainerViewModel(this);
                TryReuseObjectFromLibrary = libraryObjectContainerControl.ViewModel.TryReuseObjectFromLibrary;

                // Update the label for the associated menu item.
                if (libraryObjectContainerControl.ViewModel.IsSupported())
                {
                    // The header names a screen or an element depending on what the view model
                    // targets; nothing changes if the menu has no AddToLibrary entry.
                    var item = GetMenuItem(SelectorCommands.AddToLibrary);
                    if (item != null)
                        item.Header = libraryObjectContainerControl.ViewModel.TargetIsScreen ? UiPath.UIAutomationNext.Properties.UiPath_UIAutomationNext.AddToLibrary_Screen : UiPath.UIAutomationNext.Properties.UiPath_UIAutomationNext.AddToLibrary;
                }

                libraryObjectContainerControl.ViewModel.ModelItem = ModelItem;
            };
        }

        /// <summary>
        /// Bindings re-read the computed visibility only when this notification is raised.
        /// </summary>
        public void UpdateObjectRepositoryIconVisibility()
        {
            NotifyPropertyChanged(nameof(IsObjectRepositoryIconVisible));
        }

        protected override void AddToLibraryExecuted(object sender, ExecutedRoutedEventArgs e)
        {
            libraryObjectContainerControl.ViewModel.AddToLibrary();
        }

        protected void ShowInLibraryExecuted(object sender, ExecutedRoutedEventArgs e)
        {
            // The task is started with DoNotAwait, so the command handler returns without waiting
            // for it; the same holds for unlinking below.
            libraryObjectContainerControl.ViewModel.FocusReference().DoNotAwait();
        }

        protected void UnlinkFromLibraryExecuted(object sender, ExecutedRoutedEventArgs e)
        {
            libraryObjectContainerControl.ViewModel.ResetObjectLink().DoNotAwait();
        }

        protected override Task<bool> HandleLinkedObjectAsync(bool isReindicating)
        {
            return libraryObjectContainerControl.ViewModel.HandleLinkedObjectAsync(isReindicating);
        }

        /// <summary>
        /// Only activities with an Items property are checked, and for them the node must yield
        /// items through TryGetItems, which shows an error dialog on thrown failures. Every other
        /// activity accepts any node.
        /// </summary>
        protected override bool ValidateNode(UiElement node)
        {
            if (ModelItem.Properties.Find("Items") != null)
            {
                if (!TryGetItems(node, out var items))
                {
                    return false;
                }
            }

            return true;
        }

        public MenuItem GetMenuItem(ICommand command)
        {
            // Only MenuItem entries are searched and the first match wins; null when no entry has
            // the command.
            return OptionsButton.ContextMenu.Items.OfType<MenuItem>().FirstOrDefault(i => i.Command == command);
        }

        /// <summary>
        /// Returns the last entry of type T seen before the first MenuItem bound to command.
        /// Example: for [Separator1, A, Separator2, B] with B bound and T = Separator, Separator2
        /// is returned. Default is returned if the command is absent or no T precedes it.
        /// </summary>
        public T GetMenuItemBefore<T>(ICommand command)
        {
            T currentPos = default;
            foreach (var element in OptionsButton.ContextMenu.Items)
            {
                var mi = element as MenuItem;
                if (mi != null && mi.Command == command)
                {
                    return currentPos;
                }

                if (element is T)
                {
                    var t = (T)element;
                    currentPos = t;
                }
            }

            return default;
        }

        /// <summary>
        /// Does nothing when no entry has the command.
        /// </summary>
        public void RemoveMenuItem(ICommand command)
        {
            var mi = GetMenuItem(command);
            if (mi == null)
                return;
            OptionsButton.ContextMenu.Items.Remove(mi);
        }

        public void ShowContextMenuOption(ICommand command)
        {
            var menu = GetMenuItem(command);
            if (menu == null)
                return;
            menu.Visibility = Visibility.Visible;
        }

        private void UpdateIcon(ICommand command, Rectangle icon)
        {
            var mi = GetMenuItem(command);
            if (mi == null)
                return;

            mi.Icon = icon;
        }

        private void OptionsButton_Click(object sender, RoutedEventArgs e)
        {
            OptionsButton.ContextMenu.IsOpen = true;
        }

        public override bool ModifyActivity(UiElement node, Image image = null)
        {
            // A node rejected by the base update leaves every property below untouched.
            if (!base.ModifyActivity(node, image))
            {
                return false;
            }

            // ClippingRegion is stored on TargetModelItem, while the remaining properties are
            // looked up on ModelItem.
            var clippingRegionProperty = TargetModelItem.Properties.Find("ClippingRegion");
            if (clippingRegionProperty != null)
            {
                clippingRegionProperty.SetValue(node.ClippingRegion_Normalized);
            }

            var property = ModelItem.Properties.Find("CursorPosition");
            if (property != null)
            {
                var subProperties = property.Value.Properties;
                var offsetX = subProperties["OffsetX"];
                var offsetY = subProperties["OffsetY"];

                // An offset counts as literal only when its ComputedValue is a Literal<int>; a
                // variable or other expression gives false.
                bool isLiteralOffsetX = offsetX.Value.Content.ComputedValue as System.Activities.Expressions.Literal<int> != null;
                bool isLiteralOffsetY = offsetY.Value.Content.ComputedValue as System.Activities.Expressions.Literal<int> != null;

                // If either offset is literal, both are replaced with the normalized selection
                // point, including an offset that held an expression.
                if (isLiteralOffsetX || isLiteralOffsetY)
                {
                    var rect = node.GetSelectionPoint();
                    // The physical selection point is converted with the node's own scale factor
                    // before storing.
                    var normalizedPoint = rect.PhysicalToNormalized(node.ScaleFactor);

                    offsetX.SetValue(new InArgument<int>(normalizedPoint.X));
                    offsetY.SetValue(new InArgument<int>(normalizedPoint.Y));

                    var cursorPos = subProperties["Position"];
                    // Position is set to None together with the new offsets.
                    cursorPos?.SetValue(Position.None);
                }
            }

            // We ensure that 0 is set here as in case we process the "Hover" action, we don't want to have
            // a wait from the recording part.
            node.Timeout = 0;

            // Items is left unchanged when TryGetItems fails; for ExpandTree on a web control it
            // succeeds with a null list, so Items is cleared here.
            var itemsProperty = ModelItem.Properties.Find("Items");
            if (itemsProperty != null)
            {
                if (TryGetItems(node, out var items))
                {
                    itemsProperty.SetValue(items);
                }
            }

            // A supplied handler replaces the default capture entirely. Otherwise the top parent's
            // screenshot is cropped to the node's intersection with that screen and to its
            // clipping region. The result is stored on TargetModelItem, and it is null if no
            // screenshot was taken.
            if (InformativeScreenshotHandler != null)
            {
                InformativeScreenshotHandler(node);
            }
            else
            {
                var screen = node.TopParent();
                var img = screen.Screenshot();
                if (img != null)
                {
                    img = img.CropImage(node.IntersectNode(screen), node.ClippingRegion, ExpandImage);
                }

                InformativeImageHelper.SetImage(TargetModelItem, img);
            }

            // The type comparison is exact, so only a FindChildren instance itself, not a
            // subclass, gets its Filter reset from the node's subsystem.
            if (ModelItem.GetCurrentValue().GetType().Equals(typeof(FindChildren)))
            {
                SetDefaultFilter(node);
            }

            // Item takes precedence: when it exists, MultipleItems is never touched. Any failure
            // reading selecteditem is swallowed and leaves Item as it was.
            var item = ModelItem.Properties.Find("Item");
            if (item != null)
            {
                try
                {
                    item.SetValue(new InArgument<string>(node.Get("selecteditem").ToString().CleanInvalidXmlChars()));
                }
                catch
                {
                    // ignored
                }
            }
            else
            {
                // Builds an array literal text from selecteditems. Example: items a"b and c give
                // {"a\"b", "c"}, and in C# projects new string[]{"a\"b", "c"}.
                var multipleItems = ModelItem.Properties.Find("MultipleItems");
                if (multipleItems != null)
                {
                    try
                    {
                        var items = ((object[])node.Get("selecteditems")).Cast<string>().ToArray();
                        var resultString = "";

                        // The backslash is escaped before the other characters so the backslashes
                        // those replacements add are not doubled again.
                        foreach (var element in items)
                        {
                            var escapedString = element;
                            escapedString = escapedString.Replace("\\", "\\\\"); // for string, '\' is not a valid character, so we need to replace it first
                            escapedString = escapedString.Replace("\"", "\\\"");
                            escapedString = escapedString.Replace("\n", "\\n");
                            escapedString = escapedString.Replace("\r", "\\r");
                            escapedString = escapedString.Replace("\t", "\\t");

                            if (resultString.Length != 0)
                            {
                                resultString += ", ";
                            }

                            resultString += "\"" + escapedString + "\"";
                        }

                        var resultAsString = "{" + resultString + "}";

                        // C# projects get the new string[] prefix; for any other project language
                        // the bare brace list is kept.
                        if (Services.ProjectService.ProjectLanguage == Shared.Activities.Services.Language.CSharp)
                        {
                            resultAsString = "new string[]" + resultAsString;
                        }

                        multipleItems.SetValue(ArgumentFactoryHelper.CreateValueArgument<string[]>(resultAsString));
                    }
                    catch
                    {
                        // Any failure, such as selecteditems not being an object array of strings,
                        // shows ItemsErrorText and returns false after earlier properties have
                        // already been written.
                        WindowService.Value.ShowError(ItemsErrorText);
                        return false;
                    }
                }
            }

            // Walks up the parent chain and lets every IUpdateableElementDesigner ancestor apply
            // the node; the walk stops at the first parent that is not a FrameworkElement.
            for (var element = Parent as FrameworkElement; element != null; element = element.Parent as FrameworkElement)
            {
                var designer = element as IUpdateableElementDesigner;
                designer?.UpdateElement(ModelItem, node);
            }

            return true;
        }

        /// <summary>
        /// Maps a subsystem name to an empty selector tag; html and webctrl share the webctrl tag,
        /// and an unknown name gives null.
        /// </summary>
        private static string GetDefaultFilter(string subsystem)
        {
            switch (subsystem)
            {
                case "win32": return "<wnd />";
                case "aa": return "<ctrl />";
                case "html": return "<webctrl />";
                case "webctrl": return "<webctrl />";
                case "java": return "<java />";
                case "rdp": return "<rdp />";
                case "uia": return "<uia />";
                case "sap": return "<sap />";
                case "silverlight": return "<silverlight />";
                case "qt": return "<qt />";
                case "wpf": return "<wpf />";
                default: return null;
            }
        }

        private bool WillGetItemsAfterUpdateElement(UiElement selectedNode)
        {
            // True only for the SAP ExpandTree activity combined with a web control node.
            return ModelItem.GetActivity() is UiPath.Core.Activities.SAP.ExpandTree && selectedNode.IsWebCtrlSubsystem() ? true : false;
        }

        /// <summary>
        /// Outcomes: true with a list on success, true with null when items are deferred, false
        /// with null when the node has no items array or reading throws. Null entries are dropped
        /// and the rest cleaned of invalid XML characters, so the list can be shorter than the
        /// source. A missing items array returns false without a dialog; thrown failures show one.
        /// </summary>
        private bool TryGetItems(UiElement node, out List<string> processedItems)
        {
            processedItems = null;
            try
            {
                // We postpone the TryGetItems step for ExpandTree activity when web control element is selected
                // because we need some wait actions which are done on native element
                if (WillGetItemsAfterUpdateElement(node))
                {
                    // if items will be set later, the property becomes irrelevant and should be set to null.
                    processedItems = null;
                    return true;
                }

                // Try set items:
                var allItems = (node.Get("items") as string[])?.ToList();
                if (allItems == null)
                {
                    return false;
                }

                processedItems = new List<string>();
                foreach (var item in allItems)
                {
                    if (item != null)
                    {
                        processedItems.Add(item.CleanInvalidXmlChars());
                    }
                }

                return true;
            }
            catch (UiElementHasNoItemsException)
            {
                // A container without items gets its own message; any other exception falls back
                // to ItemsErrorText.
                WindowService.Value.ShowError(Properties.UiPath_Core_Activities_Design.SelectItemContainerHasNoItemsErrorText);
                processedItems = null;
                return false;
            }
            catch
            {
                WindowService.Value.ShowError(ItemsErrorText);
                processedItems = null;
                return false;
            }
        }

        private void SetDefaultFilter(UiElement node)
        {
            // An unknown subsystem yields an empty InArgument, which clears any previous filter;
            // Filter is indexed directly, so the activity must define it.
            var filter = GetDefaultFilter(node.Get("subsystem").ToString());
            var value = filter == null ? new InArgument<string>() : new InArgument<string>(filter);

            ModelItem.Properties["Filter"].SetValue(value);
        }

        private void ContentControl_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            // Double-click here and Return or Space in InformativeImage_KeyDown both open the
            // image through DisplayImage.
            DisplayImage();
        }

        public Task AddToLibrary()
        {
            // As in the other target controls, an equal object already in the library is offered
            // for reuse first.
            return libraryObjectContainerControl.ViewModel.AddToLibraryAsync(true);
        }

        public Task RefreshLibraryContent()
        {
            return libraryObjectContainerControl.ViewModel.RefreshLibraryContent();
        }

        public Task UnlinkFromLibrary()
        {
            return libraryObjectContainerControl.ViewModel.ResetObjectLink();
        }

        private void InformativeImage_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Return || e.Key == Key.Space)
            {
                DisplayImage();
                // Marking the key handled keeps Return and Space from reaching other handlers once
                // the image is shown.
                e.Handled = true;
            }
        }
    }
}
