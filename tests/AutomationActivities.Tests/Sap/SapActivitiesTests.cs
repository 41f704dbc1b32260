using System.Collections.Generic;
using AutomationActivities.Tests.AutomationCore;
using UiPath;
using UiPath.Core;
using UiPath.Core.Activities;
using UiPath.UIAutomationNext.Activities.Services;
using UiPath.UIAutomationNext.Contracts;
using UiPath.UIAutomationNext.Extensions;
using Xunit;

namespace AutomationActivities.Tests.Sap
{
    /// <summary>
    /// The SAP activities and the SAP monitoring on the stand-in driver's SAP window and web page.
    /// </summary>
    public class SapActivitiesTests
    {
        private const string Screen = "<desktop bounds='0,0,1920,1080'><wnd app='saplogon.exe' title='SAP Easy Access' bounds='0,0,800,600'>" +
            "<sap id='tbar[0]/okcd' bounds='10,10,200,20' /></wnd><html title='Fiori' bounds='0,0,800,600'><webctrl tag='DIV' /></html></desktop>";

        [Fact]
        public void CallTransactionTypesTheCodeIntoTheCommandFieldAndPressesEnterOnTheWindow()
        {
            var start = new DriverStart(Screen);
            var driver = RuntimeServiceResolver.Get<IDriverService>();
            var window = driver.FindFirstDescendant(driver.GetNewNode(), "<wnd app='saplogon.exe' />").AsDriver();

            // As ActivityActionService.SAPCallTransactionAsync does it (its data holds the workflow
            // runtime's Activity, which does not load under Mono): Enter is SAP's virtual key 0.
            window.FromSelector("<sap id='tbar[0]/okcd' />").Set(UiNodeAttribute.Text, "/nVA01");
            window.SendSapVKey(0);

            Assert.Equal("/nVA01", start.Find("<sap id='tbar[0]/okcd' />").Text);
            Assert.Equal(new[] { "SendSapVKey(0)" }, start.Window.Actions);
        }

        [Fact]
        public void SapLogonOpensTheConnectionAsAWindowThatSelectorsFind()
        {
            var start = new DriverStart(Screen);
            var driver = RuntimeServiceResolver.Get<IDriverService>();

            // As ActivityActionService.SAPLogonAsync does it, once SAP Logon has started.
            var logon = driver.FindFirstDescendant(driver.GetNewNode(), "<wnd app='saplogon.exe' />").AsDriver();
            var session = (UiNode)logon.InvokeActiveX("OpenConnection", default, new object[] { "DEV" });

            Assert.Same(session, driver.FindFirstDescendant(driver.GetNewNode(), "<wnd app='saplogon.exe' title='DEV' />").AsDriver());
            Assert.Same(start.Desktop, ((StandInUiNode)session).ParentNode);
        }

        [Fact]
        public void SessionTransactionChangesOfTheSapWindowAndTheWebPageReachTheSapMonitoringUntilItStops()
        {
            var start = new DriverStart(Screen);
            var page = start.Find("<webctrl tag='DIV' />");
            var changes = new List<SapSessionAttributesInfo>();

            // As SAPMonitoringService starts and stops them with the project setting on (its project
            // settings service takes the workflow runtime's ActivityContext, which does not load
            // under Mono), and as its OnSapEvent reads each change.
            var sapMonitor = new SapSessionMonitor();
            var web = sapMonitor.WebMonitorStart(new[] { "sapweb-ses-transaction", "sapweb-ses-program", "ui5-ses-appId", "ui5-ses-technicalName" }, e => changes.Add(e.EventInfo.SapSessionAttributesInfo));
            var win = sapMonitor.WinMonitorStart(new[] { "sapTransaction", "SapProgram" }, e => changes.Add(e.EventInfo.SapSessionAttributesInfo));
            start.Window.Set("sapTransaction", "VA01");
            page.Set("sapweb-ses-transaction", "SE16");
            start.Window.Set("title", "Create Sales Order");
            sapMonitor.WebMonitorStop(web);
            sapMonitor.WinMonitorStop(win);
            page.Set("sapweb-ses-transaction", "SU01");

            Assert.Equal(2, changes.Count);
            Assert.Equal("<wnd app='saplogon.exe' title='SAP Easy Access' sapTransaction='VA01' />", changes[0].SourceSession);
            Assert.Equal(new Dictionary<string, object> { ["sapTransaction"] = "VA01" }, (Dictionary<string, object>)changes[0].Attributes);
            Assert.Equal("<html title='Fiori' /><webctrl tag='DIV' sapweb-ses-transaction='SE16' />", changes[1].SourceSession);
            Assert.Equal(new Dictionary<string, object> { ["sapweb-ses-transaction"] = "SE16" }, (Dictionary<string, object>)changes[1].Attributes);
        }
    }
}
