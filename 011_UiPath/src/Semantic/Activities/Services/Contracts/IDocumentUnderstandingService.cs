using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;
using UiPath.Semantic.Activities.Extensions;
using UiPath.Semantic.Activities.Models;
using UiPath.UIAutomationNext.Extensions;
using System.Linq;

namespace UiPath.Semantic.Activities.Services.Contracts;

internal interface IDocumentUnderstandingService
{

}
