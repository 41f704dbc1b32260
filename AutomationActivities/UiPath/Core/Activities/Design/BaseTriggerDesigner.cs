/*
 * Designer base that decides once, after loading, whether scheduling mode can be offered and
 * publishes the answer through IsSchedulingModeAvailable.
 */
using System.Activities.Presentation;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Windows;
using UiPath.UIAutomationNext.Activities.Design.Extensions;
using UiPath.UIAutomationNext.Activities.Design.Services;
using UiPath.UIAutomationNext.Contracts;

namespace UiPath.Core.Activities.Design
{
    public class BaseTriggerDesigner : ActivityDesigner, INotifyPropertyChanged
    {
        #region Constructors

        public BaseTriggerDesigner()
        {
            Loaded += TriggerControlLoaded;
        }

        #endregion

        public event PropertyChangedEventHandler PropertyChanged;

        #region Public Methods

        public bool IsSchedulingModeAvailable { get; set; }

        #endregion


        #region Private Methods

        private void TriggerControlLoaded(object sender, RoutedEventArgs e)
        {
            // Without a model item the handler stays attached and tries again on the next load.
            if (ModelItem is null)
                return;

            SetIsSchedulingModeAvailable();
            Loaded -= TriggerControlLoaded;
        }

        private void SetIsSchedulingModeAvailable()
        {
            // When standalone triggers are not supported, the property keeps its default of false
            // and no change is raised.
            if (ServiceResolver.Get<IStudioService>().IsStandAloneTriggerSupported)
            {
                // Scheduling is offered only when the activity is outside a trigger scope.
                IsSchedulingModeAvailable = !ModelItem.IsInTriggerScope();
                OnNotifyPropertyChanged(nameof(IsSchedulingModeAvailable));
            }
        }

        protected virtual void OnNotifyPropertyChanged([CallerMemberName] string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        #endregion
    }
}
