using System.Activities;
using System.Collections.Generic;
using UiPath.UIAutomationNext.Contracts;
using UiPath.UIAutomationNext.Contracts.ActivityActions;

namespace UiPath.UIAutomationNext.Activities.Design.Recorder.Steps
{
    /// <summary>
    /// Recorder step whose activity picks one item of the element (a toolbar button, a menu
    /// entry); the subclass names the activity, the item picked goes into its Item argument.
    /// </summary>
    internal abstract class SelectItemStep : RecorderStep
    {
        private string _selectedItem;

        protected SelectItemStep(RecorderStepParameters parameters)
            : base(parameters)
        {
            Items = (parameters.ElementInfo?.Element as ITargetDescriptorElement)?.Items ?? new string[0];
        }

        public IEnumerable<string> Items { get; }

        public string SelectedItem
        {
            get => _selectedItem;
            set
            {
                if (SetIfChanged(ref _selectedItem, value))
                {
                    ModelItem?.Properties["Item"]?.SetValue(InArgument<string>.FromValue(value));
                }
            }
        }

        protected abstract Activity GetActivity();

        public override void Initialize()
        {
            var activity = GetActivity();
            ModelItem = InsertionContainer.Add(activity);
            DisplayName = GetDisplayName(activity);
        }

        public override IActivityData GetActivityData()
        {
            return new UiPath.UIAutomationNext.Models.ActivityActions.SelectItemData
            {
                NodeX = UiNode,
                Item = SelectedItem,
            };
        }
    }
}
