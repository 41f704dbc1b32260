/*
 * Recognized web application frameworks. None is zero and the default.
 */
namespace UiPath.Semantic.Activities.Models;

internal enum DOMFrameworkType
{
    None,
    Workday,
    SAP,
    Coupa,
    NetSuite,
    Concur,
    DynamicsFinance,
    BambooHr,
    Sharepoint,
    Outlook,
    Jira,
    SalesForce
}
