using System.Threading;
using System.Threading.Tasks;

namespace UiPath.UIAutomationNext.Services
{
    /// <summary>
    /// A cached value that is read again once it expires, whatever its type.
    /// </summary>
    internal interface ICacheWithExpiration
    {
        Task<object> GetAsync(CancellationToken token);
    }
}
