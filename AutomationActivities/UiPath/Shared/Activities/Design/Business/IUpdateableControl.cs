/*
 * Declares a single parameterless Update call for a control to implement.
 */
namespace UiPath.Shared.Activities.Design.Business
{
    internal interface IUpdateableControl
    {
        void Update();
    }
}
