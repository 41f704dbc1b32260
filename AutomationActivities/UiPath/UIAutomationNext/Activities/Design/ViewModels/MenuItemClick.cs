/*
 * Async callback that receives a MenuItem and returns a Task to await.
 */
using System.Threading.Tasks;

namespace UiPath.UIAutomationNext.Activities.Design.ViewModels
{
    internal delegate Task MenuItemClick(MenuItem menu);
}
