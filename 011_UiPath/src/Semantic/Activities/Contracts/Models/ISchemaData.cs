using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using Newtonsoft.Json.Linq;
using UiPath.Semantic.Activities.Enums;
using UiPath.Semantic.Activities.Extensions;
using UiPath.Semantic.Activities.Models;
using UiPath.Semantic.Activities.Services.Contracts;
using UiPath.UIAutomationNext.Activities.Services;
using UiPath.UIAutomationNext.Extensions;

namespace UiPath.Semantic.Activities.Contracts.Models;

public interface ISchemaData
{
    IEnumerable<SchemaElementData> PlainElements { get; }
    IEnumerable<SchemaTableData> TableElements { get; }
    string ImageBase64 { get; }
    string DocType { get; }
    string FilePath { get; }
}
