/*
 * Contract that answers a reply request asynchronously with an untyped object.
 */
using System.Threading.Tasks;

namespace UiPath.UIAutomationNext.API.Models
{
    public interface IReplyServer
    {
        Task<object> ProcessReplyForRequest(IReplyRequest arg);
    }
}
