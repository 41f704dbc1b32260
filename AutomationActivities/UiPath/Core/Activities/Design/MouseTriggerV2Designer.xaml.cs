/*
 * Links the SelectedMouseButton choice with the activity's MouseButton model property and fills
 * the scheduling-mode combo box. On the first Loaded with a ModelItem, the stored value is read
 * and model changes are followed through EnumModelItemService. Setting the property writes a
 * MouseButton literal back into the model.
 */
using System;
using System.Activities.Presentation.Model;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Windows;
using UiPath.Platform.Triggers;
using UiPath.Shared.Activities.Design.Extensions;
using UiPath.Shared.Activities.Design.Services;
using UiPath.Shared.Activities.Design.Services.Interfaces;
using UiPath.Shared.Activities.Services;

namespace UiPath.Core.Activities.Design
{
    public partial class MouseTriggerV2Designer
    {
        private MouseButton? _mouseButton;
        private readonly EnumModelItemService _enumModelItemService;

        public MouseTriggerV2Designer()
        {
            _enumModelItemService = new EnumModelItemService(new EnumService(), new ModelItemService());
            Loaded += MouseTriggerControlLoaded;
            InitializeComponent();
            // This must run after InitializeComponent, which creates cbSchedulingMode.
            cbSchedulingMode.SetLocalizedEnumSource<TriggerActionSchedulingMode>(null);
        }

        public MouseButton? SelectedMouseButton
        {
            get => _mouseButton;
            set
            {
                if (!value.HasValue)
                {
                    ModelItem?.Properties["MouseButton"]?.SetValue(null);
                }
                else
                {
                    // The int round trip through Enum.ToObject produces a boxed MouseButton for
                    // the reflection-based literal helper.
                    ModelItem?.Properties["MouseButton"]?.SetValue(ArgumentFactoryHelper.CreateLiteralWithReflection(Enum.ToObject(typeof(MouseButton), (int) value.Value)));
                }
                _mouseButton = value;
                OnNotifyPropertyChanged("MouseButton");
            }
        }

        private void MouseTriggerControlLoaded(object sender, RoutedEventArgs e)
        {
            if (ModelItem == null)
            {
                // Without a ModelItem the handler stays attached and tries again on the next
                // Loaded.
                return;
            }

            SetMouseButton();
            ModelItem.PropertyChanged += ModelItem_PropertyChanged;
            // Removed after success, so the model subscription is added only once.
            Loaded -= MouseTriggerControlLoaded;
        }

        private void ModelItem_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName != "MouseButton")
            {
                return;
            }

            SetMouseButton();
        }

        private void SetMouseButton()
        {
            // This is reached only after the Loaded handler has confirmed a ModelItem, so
            // ModelItem is not null-checked here.
            var value = ModelItem.Properties["MouseButton"]?.Value;
            var literal = _enumModelItemService.GetLiteral(typeof(MouseButton), value);

            // Setting the field directly avoids writing back to the model and triggering another
            // model change.
            _mouseButton = literal == null ? null : (MouseButton?) literal;
            OnNotifyPropertyChanged(nameof(SelectedMouseButton));
        }
    }
}
