/*
 * Factory contract creating application card and SAP logon activities, or any parameterless target
 * activity, optionally with a given target.
 */
using System.Activities;

using UiPath.UIAutomationNext.Contracts;

namespace UiPath.UIAutomationNext.Activities.Services.Contracts;

internal interface IActivityFactoryService
{
    NApplicationCard CreateApplicationCard();

    NSAPLogon CreateSAPLogon();

    T Create<T>() where T : Activity, ITargetBase, new();

    T Create<T>(TargetAnchorable target) where T : Activity, ITargetBase, new();
}
