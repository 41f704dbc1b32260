using System.Collections.Generic;
using System.Drawing;
using System.Threading.Tasks;
using AutomationActivities.Tests.AutomationCore;
using UiPath.Core;
using UiPath.UIAutomationNext;
using UiPath.UIAutomationNext.Activities.Services;
using UiPath.UIAutomationNext.Activities.Triggers;
using UiPath.UIAutomationNext.Contracts;
using UiPath.UIAutomationNext.Contracts.ActivityActions;
using UiPath.UIAutomationNext.Enums;
using UiPath.UIAutomationNext.Models.ActivityActions;
using UiPath.UIAutomationNext.Triggers;
using Xunit;

namespace AutomationActivities.Tests.UIAutomationNext
{
    /// <summary>
    /// The click and keyboard triggers' monitors, as the triggers ask the program's monitor factory
    /// for them, hearing the automation core's actions on the stand-in driver's screen.
    /// </summary>
    public class TriggerMonitorTests
    {
        private const string Screen = "<desktop bounds='0,0,1920,1080'><wnd app='orders.exe' bounds='0,0,800,600'>" +
            "<ctrl name='Amount' role='editable text' bounds='10,10,200,20' /><ctrl name='Send' role='push button' bounds='300,40,80,20' /></wnd></desktop>";

        private static IActivityActionService Actions => RuntimeServiceResolver.Get<IActivityActionService>();

        private static IUiNodeX Element(DriverStart start, string name) => new UiNodeX(start.Find($"<wnd app='orders.exe' /><ctrl name='{name}' />"));

        [Fact]
        public async Task AClickTriggerFiresOnAClickOfItsButtonWithItsModifiersUntilItStops()
        {
            var start = new DriverStart(Screen);
            var clicks = new List<MonitorClickEventArgs>();
            var monitor = RuntimeServiceResolver.Get<IEventMonitorFactory>().Create(new TriggerClickData
            {
                Selector = "<wnd app='orders.exe' /><ctrl name='Send' />",
                Button = NMouseButton.Left,
                KeyModifier = NKeyModifiers.Ctrl,
            });
            monitor.OnMouseEvent += (_, ev) => clicks.Add(new MonitorClickEventArgs(ev.EventInfo));

            await Actions.ClickAsync(new ClickData { NodeX = Element(start, "Send"), MouseButton = NMouseButton.Left, KeyModifiers = NKeyModifiers.Ctrl });
            await Actions.ClickAsync(new ClickData { NodeX = Element(start, "Send"), MouseButton = NMouseButton.Left });
            await Actions.ClickAsync(new ClickData { NodeX = Element(start, "Amount"), MouseButton = NMouseButton.Left, KeyModifiers = NKeyModifiers.Ctrl });
            monitor.Dispose();
            await Actions.ClickAsync(new ClickData { NodeX = Element(start, "Send"), MouseButton = NMouseButton.Left, KeyModifiers = NKeyModifiers.Ctrl });

            var click = Assert.Single(clicks);
            EventInfo info = click;
            Assert.Equal(MouseButton.Left, info.MouseButton);
            Assert.Equal(KeyModifiers.Ctrl, info.KeyModifiers);
            Assert.Equal(new Point(340, 50), info.Position);
            Assert.Equal("Send", click.TargetElement.Get("name"));
        }

        [Fact]
        public async Task AKeyboardTriggerFiresOnItsKeyTypedIntoItsField()
        {
            var start = new DriverStart(Screen);
            var keys = new List<MonitorKeyboardEventArgs>();
            var monitor = RuntimeServiceResolver.Get<IEventMonitorFactory>().Create(new TriggerHotkeyData
            {
                Selector = "<wnd app='orders.exe' /><ctrl name='Amount' />",
                Key = "enter",
            });
            monitor.OnKeyboardEvent += (_, ev) => keys.Add(new MonitorKeyboardEventArgs(ev.EventInfo));

            await Actions.TypeIntoAsync(new TypeIntoData { NodeX = Element(start, "Amount"), Text = "12[k(enter)]" });
            monitor.Dispose();

            EventInfo info = Assert.Single(keys);
            Assert.Equal("enter", info.Key);
            Assert.Equal(KeyModifiers.None, info.KeyModifiers);
            Assert.Equal("12", start.Find("<ctrl name='Amount' />").Text);
        }
    }
}
