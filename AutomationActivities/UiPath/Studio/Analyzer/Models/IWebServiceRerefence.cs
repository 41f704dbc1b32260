/*
 * A dependency on a web service, identified by its document URI and type.
 */
using UiPath.Api.Attributes;
using UiPath.Studio.Activities.Api.Analyzer.InspectionObjects;

namespace UiPath.Studio.Analyzer.Models;

public interface IWebServiceRerefence : IDependency
{
    string WebDocumentUri { get; }
    string WebServiceType { get; }
}
