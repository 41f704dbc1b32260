/*
 * Keeps the nullable SelectedMouseButton and the activity's MouseButton model property in step.
 * Once a ModelItem exists, the Loaded handler reads the stored value and listens for model
 * changes, which EnumModelItemService converts into the field. Setting SelectedMouseButton writes
 * an enum literal back to the model. Change notifications let bindings follow both directions.
 */
using System;
using System.Activities.Presentation.Model;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Windows;
using UiPath.Shared.Activities.Design.Services;
using UiPath.Shared.Activities.Design.Services.Interfaces;
using UiPath.Shared.Activities.Services;

namespace UiPath.Core.Activities.Design
{
    [Obsolete("These are the old trigger activities, we kept them in order for old workflows to still work")]
    public partial class MouseTriggerDesigner : INotifyPropertyChanged
    {
        private MouseButton? _mouseButton;
        private readonly EnumModelItemService _enumModelItemService;

        public MouseTriggerDesigner()
        {
            _enumModelItemService = new EnumModelItemService(new EnumService(), new ModelItemService());
            Loaded += MouseTriggerControlLoaded;
            InitializeComponent();
        }

        public MouseButton? SelectedMouseButton
        {
            get => _mouseButton;
            set
            {
                if (!value.HasValue)
                {
                    // A null choice clears the model value; with no ModelItem or no such property
                    // nothing is written, but the field still changes.
                    ModelItem?.Properties["MouseButton"]?.SetValue(null);
                }
                else
                {
                    // Going through int and Enum.ToObject gives a boxed MouseButton, which is then
                    // wrapped as a literal for the model.
                    ModelItem?.Properties["MouseButton"]?.SetValue(ArgumentFactoryHelper.CreateLiteralWithReflection(Enum.ToObject(typeof(MouseButton), (int) value.Value)));
                }
                _mouseButton = value;
                OnNotifyPropertyChanged("MouseButton");
            }
        }

        public event PropertyChangedEventHandler PropertyChanged;
        protected virtual void OnNotifyPropertyChanged([CallerMemberName] string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        private void MouseTriggerControlLoaded(object sender, RoutedEventArgs e)
        {
            if (ModelItem == null)
            {
                // The Loaded subscription stays in place, so a later Loaded can retry once a
                // ModelItem is set.
                return;
            }

            SetMouseButton();
            ModelItem.PropertyChanged += ModelItem_PropertyChanged;
            // Unsubscribing makes the initial read and the model subscription happen only once.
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
            var value = ModelItem.Properties["MouseButton"]?.Value;
            var literal = _enumModelItemService.GetLiteral(typeof(MouseButton), value);

            // Writing the field, not the property, keeps the value from being sent back into the
            // model.
            _mouseButton = literal == null ? null : (MouseButton?) literal;
            OnNotifyPropertyChanged(nameof(SelectedMouseButton));
        }
    }
}
