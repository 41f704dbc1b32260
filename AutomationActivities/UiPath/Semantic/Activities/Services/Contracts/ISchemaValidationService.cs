using System;
using System.Threading.Tasks;
using UiPath.Semantic.Activities.Enums;
using UiPath.Semantic.Activities.Extensions;
using UiPath.Semantic.Activities.Models;
using UiPath.UIAutomationNext.Contracts;
using UiPath.UIAutomationNext.Enums;
using UiPath.UIAutomationNext.Extensions;

namespace UiPath.Semantic.Activities.Services.Contracts;

internal interface ISchemaValidationService
{
    /// <summary>
    /// isSource chooses whether the context is validated as source or as target.
    /// </summary>
    Task ValidateAsync(ISchemaContext context, bool isSource);
}
