/*
 * Keeps an enum-valued TriggerInput argument on the activity in step with a nullable Input shown
 * by the view. On Loaded it reads the argument's generic enum type and current literal, then
 * subscribes to the model item so changes made elsewhere refresh the cached value. Setting
 * TriggerInput writes a literal of the argument's own enum type back to the model, or clears it on
 * null. The setter relies on Loaded having stored the enum type first.
 */
using System;
using System.Activities.Presentation.Model;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Controls;
using UiPath.Shared.Activities.Design.Services;
using UiPath.Shared.Activities.Design.Services.Interfaces;
using UiPath.Shared.Activities.Services;

namespace UiPath.Core.Activities.Design
{
    public partial class TriggerInputControl : UserControl, System.ComponentModel.INotifyPropertyChanged
    {
        private ModelItemService _modelItemService = new ModelItemService();
        private FlaggedEnumService _enumService = new FlaggedEnumService();
        private EnumModelItemService _enumModelItemService;
        /// <summary>
        /// Cached value returned by the getter; refreshed from the model on Loaded and on every
        /// TriggerInput change.
        /// </summary>
        private Input? _triggerInput;
        /// <summary>
        /// Generic argument type of TriggerInput, captured on Loaded and used by the setter to
        /// convert Input values.
        /// </summary>
        private Type _enumType;

        public static readonly DependencyProperty ModelItemProperty = DependencyProperty.Register("ModelItem", typeof(ModelItem), typeof(TriggerInputControl));

        #region PropertyChanged Event

        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;

        private void OnNotifyPropertyChanged([CallerMemberName] string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
        }

        #endregion

        #region public ModelItem ModelItem
        public ModelItem ModelItem
        {
            get { return (ModelItem)GetValue(ModelItemProperty); }
            set { SetValue(ModelItemProperty, value); }
        }

        public Input? TriggerInput
        {
            get
            {
                return _triggerInput;
            }
            set
            {
                if (!value.HasValue)
                {
                    ModelItem?.Properties["TriggerInput"]?.SetValue(null);
                }
                else
                {
                    // Enum.ToObject converts by number, so the stored member is whichever member
                    // of the argument's enum shares the chosen Input's integer value.
                    ModelItem.Properties["TriggerInput"].SetValue(ArgumentFactoryHelper.CreateLiteralWithReflection(Enum.ToObject(_enumType, (int)value.Value)));
                }
                _triggerInput = value;
                OnNotifyPropertyChanged();
            }
        }
        #endregion

        public TriggerInputControl()
        {
            _enumModelItemService = new EnumModelItemService(_enumService, _modelItemService);
            Loaded += new RoutedEventHandler(TriggerInputControlLoaded);
            InitializeComponent();
        }

        private void TriggerInputControlLoaded(object sender, RoutedEventArgs e)
        {
            // Without a model item nothing is read and no change subscription is made.
            if (this.ModelItem == null) return;

            var inputModelProperty = ModelItem?.Properties["TriggerInput"];

            _enumType = _modelItemService.GetGenericArgumentType(inputModelProperty);

            var literal = _enumModelItemService.GetLiteral(_enumType, inputModelProperty?.Value);
            if (literal != null)
            {
                _triggerInput = (Input)literal;
            }
            else
            {
                _triggerInput = null;
            }

            OnNotifyPropertyChanged(nameof(TriggerInput));

            ModelItem.PropertyChanged += ModelItem_PropertyChanged;
        }

        private void ModelItem_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            // Writes from the TriggerInput setter also land here, refreshing the cache from the
            // model; a literal that cannot be read leaves the cache null.
            if (e.PropertyName == "TriggerInput")
            {
                var literal = _enumModelItemService.GetLiteral(_enumType, ModelItem?.Properties["TriggerInput"]?.Value);
                if (literal != null)
                {
                    _triggerInput = (Input)literal;
                }
                else
                {
                    _triggerInput = null;
                }
                OnNotifyPropertyChanged(nameof(TriggerInput));
            }
        }
    }
}
