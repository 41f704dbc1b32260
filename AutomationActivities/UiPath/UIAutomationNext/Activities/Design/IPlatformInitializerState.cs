/*
 * Declares a registration check plus an asynchronous Lock paired with a synchronous Unlock.
 */
using System.Threading.Tasks;

namespace UiPath.UIAutomationNext.Activities.Design
{
    
    internal interface IPlatformInitializerState
    {
        bool Registered();
        
        Task Lock();
        
        void Unlock();
    }
}
