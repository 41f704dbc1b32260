using System.Collections.Generic;
using System.Drawing;
using AutomationActivities.Tests.AutomationCore;
using UiPath;
using UiPath.Core;
using UiPath.UIAutomationNext.Activities.Services;
using UiPath.UIAutomationNext.Activities.Triggers;
using UiPath.UIAutomationNext.Contracts;
using UiPath.UIAutomationNext.Enums;
using UiPath.UIAutomationNext.Triggers;
using Xunit;

namespace AutomationActivities.Tests.UIAutomationNext
{
    /// <summary>
    /// The click and keyboard triggers' monitors, as the triggers ask the program's monitor factory
    /// for them, hearing clicks and keys on the stand-in driver's screen. The input reaches the
    /// driver's nodes as the automation core hands it on (its actions' data holds the workflow
    /// runtime's Activity, which does not load under Mono).
    /// </summary>
    public class TriggerMonitorTests
    {
        /// <summary>
        /// The Send button is at 300,40 and measures 80 by 20, so its centre on screen is 340,50.
        /// </summary>
        private const string Screen = "<desktop bounds='0,0,1920,1080'><wnd app='orders.exe' bounds='0,0,800,600'>" +
            "<ctrl name='Amount' role='editable text' bounds='10,10,200,20' /><ctrl name='Send' role='push button' bounds='300,40,80,20' /></wnd></desktop>";

        /// <summary>
        /// Clicks the node's centre in coordinates relative to the node. The N enums are cast to
        /// the core types.
        /// </summary>
        private static void Click(StandInUiNode node, NKeyModifiers modifiers) =>
            node.Click(node.Bounds.Width / 2, node.Bounds.Height / 2, default, (UiMouseButton)NMouseButton.Left, default, default, 0, (UiKeyModifier)modifiers);

        [Fact]
        public void AClickTriggerFiresOnAClickOfItsButtonWithItsModifiersUntilItStops()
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

            // Only this click should fire. The next one lacks Ctrl, the one after targets another
            // field, and the last comes after Dispose.
            Click(start.Find("<ctrl name='Send' />"), NKeyModifiers.Ctrl);
            Click(start.Find("<ctrl name='Send' />"), NKeyModifiers.None);
            Click(start.Find("<ctrl name='Amount' />"), NKeyModifiers.Ctrl);
            monitor.Dispose();
            Click(start.Find("<ctrl name='Send' />"), NKeyModifiers.Ctrl);

            var click = Assert.Single(clicks);
            EventInfo info = click;
            Assert.Equal(MouseButton.Left, info.MouseButton);
            Assert.Equal(KeyModifiers.Ctrl, info.KeyModifiers);
            // The position is in screen coordinates: 300 + 80/2 = 340 and 40 + 20/2 = 50.
            Assert.Equal(new Point(340, 50), info.Position);
            Assert.Equal("Send", click.TargetElement.Get("name"));
        }

        [Fact]
        public void AKeyboardTriggerFiresOnItsKeyTypedIntoItsField()
        {
            var start = new DriverStart(Screen);
            var keys = new List<MonitorKeyboardEventArgs>();
            var monitor = RuntimeServiceResolver.Get<IEventMonitorFactory>().Create(new TriggerHotkeyData
            {
                Selector = "<wnd app='orders.exe' /><ctrl name='Amount' />",
                Key = "enter",
            });
            monitor.OnKeyboardEvent += (_, ev) => keys.Add(new MonitorKeyboardEventArgs(ev.EventInfo));

            var amount = start.Find("<ctrl name='Amount' />");
            // Types "12" and then presses enter. The monitor hears the enter, but it does not end
            // up in the field's text.
            amount.WriteText("12[k(enter)]", default, true);
            monitor.Dispose();

            EventInfo info = Assert.Single(keys);
            Assert.Equal("enter", info.Key);
            Assert.Equal(KeyModifiers.None, info.KeyModifiers);
            Assert.Equal("12", amount.Text);
        }
    }
}
