using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;
using Newtonsoft.Json;
using UiPath.Semantic.Activities.Extensions;
using UiPath.Semantic.Activities.Models;

namespace UiPath.Semantic.Activities.Services.Contracts;

internal interface IValueTransformationService
{
    /// <summary>
    /// Results are keyed by the ValueTransformation itself, so looking one up needs equality that
    /// matches the requested instances.
    /// </summary>
    Task<IReadOnlyDictionary<ValueTransformation, ValueTransformationResponse>> GetTransformationsAsync(ValueTransformation[] transformations, CancellationToken token);
}
