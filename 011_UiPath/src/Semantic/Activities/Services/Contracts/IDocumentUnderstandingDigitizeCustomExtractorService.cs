using System;
using System.Net.Http.Headers;
using System.Threading.Tasks;
using Newtonsoft.Json.Linq;
using UiPath.Semantic.Activities.Extensions;
using UiPath.Semantic.Activities.Models;
using UiPath.UIAutomationNext;
using UiPath.UIAutomationNext.Extensions;

namespace UiPath.Semantic.Activities.Services.Contracts;

internal interface IDocumentUnderstandingDigitizeCustomExtractorService
{

}
