/*
 * Attaches a file either to the current job through the shared orchestrator service or, for runs
 * not started by Orchestrator on runtimes with the RunningJobInformationV2 feature, locally. In
 * the local case nothing is uploaded: Studio-started runs get the file copied under the project's
 * .local/attachments/<job id> folder with a JSON metadata file beside it, and every local run logs
 * the attach-skipped message. Failures during the local copy are swallowed, so they never stop the
 * workflow.
 */
#nullable disable
using UiPath.Activities.Contracts;
using UiPath.Robot.Activities.Api;
using UiPath.Shared.Testing.Orchestrator.Extensions;
using UiPath.Shared.Testing.Orchestrator.Interfaces;
using UiPath.Shared.Testing.Orchestrator.Localization;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.IO.Abstractions;
using System.Threading;
using System.Threading.Tasks;
using Newtonsoft.Json;

namespace UiPath.Shared.Testing.Orchestrator.Services
{
    public class AttachDocumentService : IAttachDocumentService
    {
        private readonly IExecutorRuntime _executorRuntime;
        private readonly IWorkflowRuntime _workflowRuntime;
        private readonly IRunningJobInformation _runningJobInformation;
        private readonly IFileSystem _fileSystem;
        private readonly ISharedOrchestratorService _orchestratorService;

        public AttachDocumentService(IExecutorRuntime executorRuntime, IWorkflowRuntime workflowRuntime, IRunningJobInformation runningJobInformation, IFileSystem fileSystem, ISharedOrchestratorService orchestratorService = null)
        {
            _executorRuntime = executorRuntime;
            _workflowRuntime = workflowRuntime;
            _runningJobInformation = runningJobInformation;
            _fileSystem = fileSystem;
            // Without an injected service, a default SharedOrchestratorService is built from the
            // same runtime objects.
            _orchestratorService = orchestratorService ?? new SharedOrchestratorService(workflowRuntime, executorRuntime, runningJobInformation, null);
        }

        public async Task AttachDocument(string filePath, IEnumerable<string> tags, CancellationToken cancellationToken = default)
        {
            // The source is checked before any branch, so a missing file fails both local and
            // Orchestrator runs.
            if (!File.Exists(filePath))
            {
                throw new FileNotFoundException(filePath);
            }

            var logMessage = new LogMessage() { EventType = TraceEventType.Information, Message = AttachDocumentSharedStrings.Instance.AttachDocumentSkipped };

            var templateRun = false;
            // Runtimes lacking RunningJobInformationV2 always take the Orchestrator path, whatever
            // started the job.
            if (_executorRuntime.HasFeature("RunningJobInformationV2") && !_runningJobInformation.IsStartedFromOrchestrator())
            {
                templateRun = true;
                if (_runningJobInformation.IsStartedFromStudio())
                {
                    // Any exception in this block, including copy or metadata write failures, is
                    // caught and discarded; the skipped message is still logged below.
                    try
                    {
                        var projectDirectory = string.Empty;

                        // Runtimes with the V7 feature report the project directory directly;
                        // older ones are probed through the workflow runtime's properties.
                        if (_executorRuntime.HasFeature("RunningJobInformationV7"))
                        {
                            projectDirectory = _runningJobInformation.GetProjectDirectory();
                        }
                        else
                        {
                            try
                            {
                                // The dynamic lookup throws when Job or RootProjectDirectory is
                                // absent; the empty catch turns that into the current-directory
                                // fallback below.
                                projectDirectory = _workflowRuntime.ToDynamic()?.Job?.RootProjectDirectory;
                            }
                            catch { }

                            if (string.IsNullOrEmpty(projectDirectory))
                            {
                                projectDirectory = Environment.CurrentDirectory;
                            }
                        }

                        // Example: project C:\Proj and job id J give C:\Proj\.local\attachments\J.
                        var dir = Path.Combine(projectDirectory, ".local", "attachments", _runningJobInformation.JobId.ToString());
                        if (!_fileSystem.Directory.Exists(dir))
                        {
                            _fileSystem.Directory.CreateDirectory(dir);
                        }

                        var filename = Path.GetFileName(filePath);
                        // An existing report.pdf makes the copy report_1.pdf, then report_2.pdf
                        // and so on, so earlier attachments are kept.
                        var destination = _fileSystem.GetUniquePathWithUnderscore(Path.Combine(dir, filename));
                        _fileSystem.File.Copy(filePath, destination);

                        // For the example this yields .local\attachments\J\report_1.pdf on
                        // Windows, or null if the path cannot be made relative.
                        var projectRelativeFilePath = destination.MakeRelative(projectDirectory, enforcePrimaryDirectorySeparator: true);
                        var metadata = new Dictionary<string, object>
                        {
                            ["fileRelativePath"] = projectRelativeFilePath,
                            ["tags"] = tags,
                            ["workflowFilePath"] = _runningJobInformation.WorkflowFilePath,
                            ["process"] = _runningJobInformation.ProcessName,
                            ["originalFileName"] = filename
                        };

                        var json = JsonConvert.SerializeObject(metadata);
                        // The metadata name follows the copy's final name, so report_1.pdf pairs
                        // with report_1.metadata.json.
                        _fileSystem.File.WriteAllText(Path.Combine(dir, Path.GetFileNameWithoutExtension(destination) + ".metadata.json"), json);
                    }
                    catch { }
                }
            }

            // Local runs log instead of uploading, whether the copy succeeded, failed or was never
            // attempted.
            if (templateRun)
            {
                _executorRuntime.LogMessage(logMessage);
            }
            else
            {
                await _orchestratorService.AttachDocument(filePath, tags, cancellationToken);
            }
        }
    }
}
