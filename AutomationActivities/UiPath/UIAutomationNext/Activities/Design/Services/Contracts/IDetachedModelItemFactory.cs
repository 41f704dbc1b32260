/*
 * Creates a ModelItem. Options default to null, so Create() with no argument is a valid call.
 */
using System.Activities.Presentation.Model;
using UiPath.UIAutomationNext.Activities.Design.Models;

namespace UiPath.UIAutomationNext.Activities.Design.Services.Contracts
{
    internal interface IDetachedModelItemFactory
    {
        ModelItem Create(DetachedModelItemOptions options = null);
    }
}
