/*
 * Contract for indication. It has an asynchronous setup step, an Indicate call that uses Default
 * unless another mode is given and returns a boolean, and a state restore.
 */
using System.Threading.Tasks;
using UiPath.UIAutomationNext.Activities.Design.ViewModels;

namespace UiPath.UIAutomationNext.Activities.Design.Services.Contracts
{
    internal interface IPortableIndicate
    {
        Task Initialize();
        Task<bool> Indicate(IndicateMode mode = IndicateMode.Default);
        void RestoreState();
    }
}
