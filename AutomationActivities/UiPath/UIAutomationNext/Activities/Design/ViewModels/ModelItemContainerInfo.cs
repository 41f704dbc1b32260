using System.Activities.Presentation.Model;

namespace UiPath.UIAutomationNext.Activities.Design.ViewModels
{
    /// <summary>
    /// A designer that holds other activities, and the collection of model items that holds them.
    /// </summary>
    internal abstract class ModelItemContainerInfo
    {
        public abstract ModelItemCollection GetCollection();
    }
}
