/*
 * Builds the request header dictionary for a semantic operation from the fields of its
 * OperationContext. GetDefaultHeaders pairs each fixed header name with one context value;
 * GetHeaders drops pairs whose value fails the whitespace check and collects the rest by name.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http.Headers;
using UiPath.Semantic.Activities.Models;
using UiPath.Semantic.Activities.Services.Contracts;

namespace UiPath.Semantic.Activities.Extensions;

internal static class OperationContextExtensions
{
    public static Dictionary<string, string> GetHeaders(this OperationContext context)
    {
        // Header names in the sequence are all distinct, so ToDictionary does not hit a duplicate
        // key; a blank field means that header is simply not sent.
        return context.GetDefaultHeaders()
            .Where(x => !x.Value.IsNullOrWhiteSpace())
            .ToDictionary(x => x.Name, x => x.Value);
    }

    /// <summary>
    /// A lazy iterator: each context property is read only when GetHeaders enumerates it.
    /// </summary>
    private static IEnumerable<(string Name, string Value)> GetDefaultHeaders(this OperationContext context)
    {
        yield return ("X-UIPATH-SEMANTIC-VERSION", context.Version);
        yield return ("X-UIPATH-SEMANTIC-USER-ID", context.UserId);
        yield return ("X-UIPATH-SEMANTIC-CONSUMER", context.Consumer);
        yield return ("X-UIPATH-SEMANTIC-SESSION-ID", context.SessionId);
        yield return ("X-UIPATH-SEMANTIC-WUSER", context.UserName);
        yield return ("X-UIPATH-SEMANTIC-OPERATION-ID", context.OperationId);
        // Features with no header name map to null here, which the filter in GetHeaders is meant
        // to remove.
        yield return ("X-UIPATH-SEMANTIC-FEATURE", context.Feature.ToHeaderValue());
        yield return ("X-UIPATH-SEMANTIC-JOB-ID", context.JobId);
        yield return ("X-UIPATH-SEMANTIC-TARGET-FRAMEWORK", context.TargetFramework);
        yield return ("X-UIPATH-SEMANTIC-INITIATED-BY", context.InitiatedBy);
        yield return ("X-UIPATH-SEMANTIC-PROCESS-NAME", context.ProcessName);
        yield return ("X-UIPATH-SEMANTIC-FOLDER-ID", context.FolderId);
        yield return ("X-UIPATH-SEMANTIC-DESTINATION-ID", context.DestinationId);
        yield return ("X-UIPATH-SEMANTIC_BUILD-VERSION", context.BuildVersion);
    }
}
