using System;
using System.Activities.ViewModels.Interfaces;
using System.Threading;
using System.Threading.Tasks;
using UiPath.UIAutomationNext.Activities.Design.Contracts;
using UiPath.UIAutomationNext.Contracts;

namespace UiPath.UIAutomationNext.Activities.Design.ViewModels.Activities
{
    /// <summary>
    /// Generates a browser card's activities through the host's workflow builder, from the prompt,
    /// the card's tab and the screenshot of it. Disposing cancels a generation that still runs.
    /// </summary>
    internal class WingmanIndicate : IWingmanIndicate
    {
        private readonly ApplicationCardViewModel _viewModel;
        private readonly IWorkflowBuilderService _workflowBuilder;
        private readonly Func<Task<string>> _getImageName;
        private readonly CancellationTokenSource _cancellationSource = new();

        public WingmanIndicate(ApplicationCardViewModel viewModel, IWorkflowBuilderService workflowBuilder, IServiceResolver resolver, Func<Task<string>> getImageName)
        {
            _viewModel = viewModel;
            _workflowBuilder = workflowBuilder;
            _getImageName = getImageName;
        }

        public async Task Indicate(ITargetApp targetApp, string prompt, string[] expectedInputs, string[] expectedOutputs)
        {
            var screenshotName = await _getImageName();
            await _workflowBuilder.GenerateActivitiesAsync(_viewModel.ModelItem, prompt, targetApp.Url, screenshotName,
                expectedInputs, expectedOutputs, _cancellationSource.Token);
        }

        public void Dispose()
        {
            _cancellationSource.Cancel();
            _cancellationSource.Dispose();
        }
    }
}
