using Newtonsoft.Json.Linq;
using System;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Threading.Tasks;
using UiPath.Semantic.Activities.Enums;
using UiPath.Semantic.Activities.Extensions;
using UiPath.Semantic.Activities.Models;
using UiPath.UIAutomationNext;
using UiPath.UIAutomationNext.Extensions;

namespace UiPath.Semantic.Activities.Services.Contracts;

internal interface IDocumentUnderstandingAiFabricCustomExtractorService
{

}
