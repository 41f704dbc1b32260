using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Text.Json;
using AutomationActivities.Tests.PlatformWeb;
using Moq;
using UiPath.UIAutomationNext.Activities.Design.PlatformWeb.ViewModels;
using UiPath.UIAutomationNext.Activities.Design.ViewModels.Element;
using UiPath.UIAutomationNext.Contracts;
using UiPath.UIAutomationNext.Logger;
using UiPath.UIAutomationNext.Models;
using UiPath.UIAutomationNext.Properties;
using Xunit;

namespace AutomationActivities.Tests.Design
{
    public class WebCommonTargetEditorViewModelTests
    {
        /// <summary>
        /// The target view models themselves hold workflow arguments, which don't load here; the
        /// variable requests of the page go through the editor alone.
        /// </summary>
        [Fact]
        public void AVariableIsNotAddedUnderATakenNameAndThePageIsToldSo()
        {
            var page = new PageChannel();
            JsonElement reply = default;
            // Keeps the last message the editor sends to the page. Returning default completes the
            // send.
            page.Port.OnSendRaw += json =>
            {
                reply = JsonDocument.Parse(json).RootElement;
                return default;
            };
            var variables = new Mock<IVariablesProvider>();
            var taken = new VariableInfo("url", null, typeof(string));
            // "url" already exists and every name is otherwise valid, so only the taken name can
            // cause the refusal.
            variables.Setup(v => v.TryGetVariable("url", out taken)).Returns(true);
            variables.Setup(v => v.IsValidVariableName(It.IsAny<string>())).Returns(true);
            using var editor = new WebCommonTargetEditorViewModel(new ObservableCollection<TargetViewModel>(), variables.Object, page.Channel, null, null, null, null, null, null);

            // The reply must echo requestId 7 so the page can pair it with its request.
            page.Receive("{\"requestId\":7,\"messageType\":\"addVariable.event\",\"payload\":{\"name\":\"url\",\"defaultValue\":\"x\"}}");

            Assert.Equal(7, reply.GetProperty("requestId").GetInt32());
            Assert.False(reply.GetProperty("payload").GetProperty("isSuccess").GetBoolean());
            // A taken name gets the same message as an invalid name.
            Assert.Equal(UiPath_UIAutomationNext.VariableSaveInvalidNameError, reply.GetProperty("payload").GetProperty("errorMessage").GetString());
            variables.Verify(v => v.AddVariable(It.IsAny<VariableInfo>()), Times.Never);
        }

        /// <summary>
        /// The page names its target events as the request types do, and a disposed editor hears
        /// none of them.
        /// </summary>
        [Fact]
        public void TheTargetEventsOfThePageReachTheEditorUntilItIsDisposed()
        {
            var page = new PageChannel();
            var logged = new List<string>();
            var logger = new Mock<IBaseLogger>();
            // The logged text carries the logger's name in brackets, as the asserts below expect.
            logger.Setup(l => l.Debug).Returns(new LogWriter(LogLevel.Debug, "editor", (_, message, _, _, _) => logged.Add(message)));
            // Not in a using statement, since the test disposes the editor itself midway.
            var editor = new WebCommonTargetEditorViewModel(new ObservableCollection<TargetViewModel>(), null, page.Channel, null, null, null, null, null, logger.Object);

            page.Receive("{\"requestId\":-1,\"messageType\":\"target.delete.event\",\"payload\":{\"identifier\":\"a\"}}");
            Assert.Contains("[editor] Target delete received.", logged);

            // After Dispose the editor no longer handles page events, so the refresh event leaves
            // no log.
            editor.Dispose();
            page.Receive("{\"requestId\":-1,\"messageType\":\"refreshImage.event\",\"payload\":{\"identifier\":\"a\"}}");
            Assert.DoesNotContain("[editor] Refresh image received.", logged);
        }
    }
}
