using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using UiPath.Core;
using UiPath.Semantic.Activities.Contracts.Models;
using UiPath.Semantic.Activities.Enums;
using UiPath.Semantic.Activities.Extensions;
using UiPath.Semantic.Activities.Models;
using UiPath.Semantic.Activities.Models.LoadLazySchemaRequests;
using UiPath.UIAutomationNext;
using UiPath.UIAutomationNext.Contracts;
using UiPath.UIAutomationNext.Contracts.ActivityActions;
using UiPath.UIAutomationNext.Enums;
using UiPath.UIAutomationNext.Extensions;
using UiPath.UIAutomationNext.Logger;
using UiPath.UIAutomationNext.Models;
using UiPath.UIAutomationNext.Utils;

namespace UiPath.Semantic.Activities.Services.Contracts;

internal interface ISemanticActivityActionService
{
    Task<UIExtractedData> ExtractUnstructuredDataAsync(IExtractUnstructuredDataData data, CancellationToken token);
    /// <summary>
    /// The caller chooses the result type T. Form extraction and filling take a TimeoutToken, while
    /// the other two members take a CancellationToken.
    /// </summary>
    Task<T> ExtractFormDataAsync<T>(IExtractFormData data, TimeoutToken token);
    Task FillFormAsync(IFillFormData data, TimeoutToken token);
    Task SetValueAsync(ISetValueData data, CancellationToken token);
}
