/*
 * Declares design-time lookup from a ModelItem: two async finds that differ in the result type
 * they return, a synchronous builder of the FindInApplicationRequest, and resolution of the target
 * app or application descriptor.
 */
using System.Activities.Presentation.Model;
using System.Threading;
using System.Threading.Tasks;
using UiPath.UIAutomationNext.Activities.Design.Recorder.Contracts;
using UiPath.UIAutomationNext.Contracts;
using UiPath.UIAutomationNext.Models;

namespace UiPath.UIAutomationNext.Activities.Design.Services.Contracts
{
    internal interface IDesignTimeTargetFindService : IService
    {
        /// <summary>
        /// selectorOnly defaults to true and the token to none, so a call with just the ModelItem
        /// uses those values.
        /// </summary>
        Task<ISearchTargetResult> FindAsync(ModelItem targetBaseActivity, bool selectorOnly = true, CancellationToken token = default(CancellationToken));

        Task<ISearchResult> FindWithFullResponseAsync(ModelItem targetBaseActivity, bool selectorOnly = true, CancellationToken token = default(CancellationToken));

        Task<IApplicationDescriptorElement> FindApplicationAsync(IDriverDescriptorProvider provider, IObjectRepositoryScreenData screenData, CancellationToken token);

        FindInApplicationRequest GetTargetFindRequest(ModelItem targetBaseActivity, bool selectorOnly);

        ITargetApp GetTargetApp(ModelItem targetBaseActivity);
    }
}
