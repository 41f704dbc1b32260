/*
 * Keeps a nullable MonitoringKeyModifiers value in step with the KeyModifiers argument of the
 * bound ModelItem. On Loaded it reads the argument's generic enum type and current literal into a
 * cache, then subscribes to model changes to refresh that cache. The KeyModifiers setter writes
 * back to the model a literal built in that enum type, so Loaded must run before a non-null value
 * is set. Every update raises PropertyChanged for KeyModifiers so bindings refresh.
 */
using System;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Windows;
using UiPath.Shared.Activities.Design.Services;
using UiPath.Shared.Activities.Services;

namespace UiPath.Core.Activities.Design
{
    public partial class KeyModifiersControl : INotifyPropertyChanged
    {
        public static readonly DependencyProperty ModelItemProperty = DependencyProperty.Register(
            nameof(ModelItem),
            typeof(System.Activities.Presentation.Model.ModelItem),
            typeof(KeyModifiersControl));

        private readonly FlaggedEnumService _enumService = new FlaggedEnumService();
        private readonly EnumModelItemService _enumModelItemService;
        private readonly ModelItemService _modelItemService = new ModelItemService();
        /// <summary>
        /// Cached value behind KeyModifiers; null means no literal was found, which is distinct
        /// from an empty flag set.
        /// </summary>
        private MonitoringKeyModifiers? _keyModifiers;
        /// <summary>
        /// Generic argument type of the KeyModifiers model property, read on Loaded; the setter
        /// converts values to it.
        /// </summary>
        private Type _enumType;

        public System.Activities.Presentation.Model.ModelItem ModelItem
        {
            get => GetValue(ModelItemProperty) as System.Activities.Presentation.Model.ModelItem;
            set => SetValue(ModelItemProperty, value);
        }

        public event PropertyChangedEventHandler PropertyChanged;

        private void OnNotifyPropertyChanged([CallerMemberName]string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        public MonitoringKeyModifiers? KeyModifiers
        {
            get => _keyModifiers;
            set
            {
                if (!value.HasValue)
                {
                    ModelItem?.Properties["KeyModifiers"]?.SetValue(null);
                }
                else
                {
                    // The value is converted through its int form, so the model enum must use the
                    // same numeric flags; for example, int 3 becomes the _enumType value 3.
                    ModelItem.Properties["KeyModifiers"].SetValue(ArgumentFactoryHelper.CreateLiteralWithReflection(Enum.ToObject(_enumType, (int)value.Value)));
                }

                _keyModifiers = value;
                OnNotifyPropertyChanged();
            }
        }

        public KeyModifiersControl()
        {
            _enumModelItemService = new EnumModelItemService(_enumService, _modelItemService);
            Loaded += KeyModifiersControlLoaded;
            InitializeComponent();
        }

        private void KeyModifiersControlLoaded(object sender, RoutedEventArgs e)
        {
            if (ModelItem == null)
                return;

            // The model item's KeyModifiers property is read once here to get both its generic
            // enum type and its current value.
            var modelProperty = ModelItem?.Properties["KeyModifiers"];
            _enumType = _modelItemService.GetGenericArgumentType(modelProperty);

            var literal = _enumModelItemService.GetLiteral(_enumType, modelProperty?.Value);

            if (literal != null)
            {
                _keyModifiers = (MonitoringKeyModifiers)literal;
            }
            else
            {
                // When no literal can be read, for example for a non-literal value, the cache
                // becomes null instead of a default flag.
                _keyModifiers = null;
            }

            OnNotifyPropertyChanged(nameof(KeyModifiers));

            // From here on, KeyModifiers edits made elsewhere refresh the cached value.
            ModelItem.PropertyChanged += ModelItem_PropertyChanged;
        }

        private void ModelItem_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Only KeyModifiers changes are handled. The handler writes the field directly rather
            // than going through the setter, so the model is not written back.
            if (e.PropertyName == "KeyModifiers")
            {
                var literal = _enumModelItemService.GetLiteral(_enumType, ModelItem?.Properties["KeyModifiers"]?.Value);
                if (literal != null)
                {
                    _keyModifiers = (MonitoringKeyModifiers)literal;
                }
                else
                {
                    _keyModifiers = null;
                }

                OnNotifyPropertyChanged(nameof(KeyModifiers));
            }
        }
    }
}
