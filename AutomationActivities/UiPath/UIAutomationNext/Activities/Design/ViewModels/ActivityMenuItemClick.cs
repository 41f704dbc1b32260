/*
 * Asynchronous click handler that receives the clicked activity menu item and returns an awaitable
 * task.
 */
using System.Threading.Tasks;

namespace UiPath.UIAutomationNext.Activities.Design.ViewModels
{
    internal delegate Task ActivityMenuItemClick(ActivityMenuItem activityMenu);
}
