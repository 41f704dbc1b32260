using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Moq;
using UiPath.Semantic.Activities.Calendar;
using UiPath.Semantic.Activities.Calendar.Models;
using UiPath.Semantic.Activities.Execution.Calendar.Contracts;
using UiPath.Semantic.Activities.Execution.Engine.Contracts;
using UiPath.Semantic.Activities.Execution.Services.Contracts;
using UiPath.Semantic.Activities.Models;
using UiPath.Semantic.Activities.Services.Contracts;
using UiPath.UIAutomationNext.Contracts;
using UiPath.UIAutomationNext.Enums;
using UiPath.UIAutomationNext.Logger;
using Xunit;

namespace AutomationActivities.Tests.Semantic
{
    /// <summary>
    /// A calendar widget that shows March 2024, asked for 15 May 2024: the calendar logic pages
    /// forward by months and picks the day.
    /// </summary>
    public class CalendarDatePickingTests
    {
        private readonly IUiNodeX _next = Mock.Of<IUiNodeX>();
        private readonly IUiNodeX _previous = Mock.Of<IUiNodeX>();
        private readonly List<IUiNodeX> _clicked = new();

        [Fact]
        public async Task ADateOfALaterMonthIsReachedWithTheNextButtonAndPickedByItsDay()
        {
            var march = Widget(3, out _);
            var may = Widget(5, out var mayDays);
            var extractor = new Mock<ICalendarWidgetExtractor>();
            extractor.SetupSequence(e => e.ExtractAsync(It.IsAny<CWExecutionContext>(), It.IsAny<CancellationToken>()))
                .ReturnsAsync(march)
                .ReturnsAsync(may);

            var picked = await CreateService(extractor.Object).ExecuteAsync(
                new CWExecutionContext(Mock.Of<IExecutionContext>()) { Date = new DateTime(2024, 5, 15), WidgetNode = Mock.Of<IUiNodeX>() },
                CancellationToken.None);

            Assert.True(picked);
            Assert.Equal(new[] { _next, _next, mayDays[15] }, _clicked);
        }

        [Fact]
        public async Task ADateIsNotReportedPickedWhenTheClickOnItsDayFails()
        {
            var may = Widget(5, out var mayDays);
            var extractor = new Mock<ICalendarWidgetExtractor>();
            extractor.Setup(e => e.ExtractAsync(It.IsAny<CWExecutionContext>(), It.IsAny<CancellationToken>())).ReturnsAsync(may);

            var picked = await CreateService(extractor.Object, clickSucceeds: false).ExecuteAsync(
                new CWExecutionContext(Mock.Of<IExecutionContext>()) { Date = new DateTime(2024, 5, 15), WidgetNode = Mock.Of<IUiNodeX>() },
                CancellationToken.None);

            Assert.False(picked);
            Assert.Equal(new[] { mayDays[15] }, _clicked);
        }

        private CalendarWidget Widget(int month, out IDictionary<int, IUiNodeX> days)
        {
            days = Enumerable.Range(1, DateTime.DaysInMonth(2024, month)).ToDictionary(d => d, _ => Mock.Of<IUiNodeX>());
            return new CalendarWidget
            {
                ScreenType = CWScreenType.Days,
                MonthOnCalendar = new CWTransitionElement { Value = month, Element = new RawUiNodeElement() },
                YearOnCalendar = new CWTransitionElement { Value = 2024, Element = new RawUiNodeElement() },
                NavigationButtons = new CWNavigationButtons
                {
                    Months = new CWNavigationButtonsPair
                    {
                        Prev = new RawUiNodeElement { Node = _previous },
                        Next = new RawUiNodeElement { Node = _next }
                    }
                },
                Days = days
            };
        }

        private ExecutionCalendarWidgetService CreateService(ICalendarWidgetExtractor extractor, bool clickSucceeds = true)
        {
            var actions = new Mock<IExecutionActionService>();
            actions.Setup(a => a.ClickAsync(It.IsAny<IUiNodeX>(), It.IsAny<InputMethod>(), It.IsAny<CancellationToken>()))
                .Callback((IUiNodeX node, InputMethod _, CancellationToken _) => _clicked.Add(node))
                .ReturnsAsync(clickSucceeds);
            var js = new Mock<ISemaJsRunnerService>();
            js.Setup(j => j.DidCalendarChange(It.IsAny<IUiNodeX>())).ReturnsAsync(true);
            var driver = new Mock<IDriverService>();
            driver.Setup(d => d.IsValid(It.IsAny<IUiNodeX>())).Returns(true);

            return new ExecutionCalendarWidgetService(extractor, actions.Object, js.Object, driver.Object,
                Mock.Of<IExecuteSchemaWithDriverService>(), new TaggedLoggerFactory(LogLevel.Error, (_, _, _, _, _) => { }));
        }
    }
}
