/*
 * Records SAP session attribute changes from web and Windows monitors while a job runs, then
 * uploads them as tagged attachments when flushed. Initialize reads a project setting and, when it
 * is enabled, creates a uniquely named temp folder and starts both monitors, whose callbacks
 * append events to an in-memory list. Once the serialized list reaches the size cap, OnSapEvent
 * writes it to a numbered data file and starts a new list. FlushAsync stops the monitors, writes
 * any remainder, wraps each data file with the shared context, attaches the results and deletes
 * the folder.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Threading;
using System.Threading.Tasks;
using System.IO.Abstractions;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using UiPath.Activities.Contracts;
using UiPath.Core;
using UiPath.Core.Activities;
using UiPath.Robot.Activities.Api;
using UiPath.Shared.Testing.Orchestrator.Interfaces;
using UiPath.Shared.Testing.Orchestrator.Services;
using UiPath.UIAutomationNext.Contracts;
using UiPath.UIAutomationNext.Enums;
using UiPath.UIAutomationNext.Extensions;
using UiPath.UIAutomationNext.Logger;
using UiPath.UIAutomationNext.Triggers;

namespace UiPath.UIAutomationNext.Activities.Services;

internal class SAPMonitoringService : ISAPMonitoringService
{
    private const string FileName = "impact";
    /// <summary>
    /// Compared against the character length of the serialized event list, so the cap counts
    /// characters, not encoded bytes.
    /// </summary>
    private const int MaxFileSize = 99 * 1024; // 99 KB

    private static readonly string[] Tags = { "IMPACT", "SAP" };

    private readonly IRuntimeProjectSettingsService _projectSettingsService;
    private readonly IFileSystemService _fileSystemService;
    private readonly ITaggedLogger _logger;

    /// <summary>
    /// Header copied into every output file; startTime is taken when the service is constructed,
    /// and ProcessFiles sets finished to True and adds endTime just before the output is written.
    /// </summary>
    private readonly Dictionary<string, string> _context = new()
    {
        { "machineName", Environment.MachineName },
        { "startTime", DateTime.UtcNow.ToString(CultureInfo.InvariantCulture) },
        { "finished", "False" }
    };

    private IAttachDocumentService _attachDocumentService;
    /// <summary>
    /// Events not yet written to a data file; OnSapEvent replaces it with a new list each time it
    /// splits off a file.
    /// </summary>
    private List<object> _data = [];
    private SapSessionMonitor _sapMonitor;
    private IMonitor _winMonitor;
    private IEventMonitor _webMonitor;
    private string _tempFolderPath = "";
    /// <summary>
    /// Count of data files written so far; files are named data1.json through dataN.json, which
    /// lets ProcessFiles reread them in order.
    /// </summary>
    private int _filesCounter;
    private bool _isEnabled;

    public SAPMonitoringService(IRuntimeProjectSettingsService projectSettingsService, IFileSystemService fileSystemService, ITaggedLoggerFactory loggerFactory)
    {
        _projectSettingsService = projectSettingsService;
        _fileSystemService = fileSystemService;
        _logger = loggerFactory.Create<SAPMonitoringService>();
    }

    public void Initialize(IExecutorRuntime executorRuntime, IWorkflowRuntime workflowRuntime)
    {
        // When disabled, no folder, monitors or attach service are created, and FlushAsync returns
        // a completed task without touching them.
        _isEnabled = _projectSettingsService.IsEnabled(Property.GetKey("SAP", "EnableSapMonitoring"));

        if (!_isEnabled)
        {
            _logger.Debug?.Write("Initialize ::: project setting is DISABLED");
            return;
        }

        _logger.Debug?.Write("Initialize ::: OK - project setting ENABLED");

        _attachDocumentService = new AttachDocumentService(executorRuntime, workflowRuntime, executorRuntime.RunningJobInformation, new FileSystem(), null);
        CreateTemporaryFolder();
        StartSapEventListeners();
    }

    public Task FlushAsync(CancellationToken token)
    {
        return !_isEnabled ? Task.CompletedTask : OnFlushAsync(token);
    }

    private void CreateTemporaryFolder()
    {
        var generatePath = () =>
        {
            var path = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString());
            // Keeps drawing new GUIDs until the path does not already exist.
            while (_fileSystemService.DirectoryExists(path))
                path = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString());

            return path;
        };

        // If creating the first folder throws, one retry is made with a fresh path; a second
        // failure propagates out of Initialize.
        try
        {
            _tempFolderPath = generatePath();
            Directory.CreateDirectory(_tempFolderPath);
        }
        catch (Exception)
        {
            _tempFolderPath = generatePath();
            Directory.CreateDirectory(_tempFolderPath);
        }
    }

    private void DeleteTemporaryFolder()
    {
        if (!string.IsNullOrEmpty(_tempFolderPath))
            _fileSystemService.TryDeleteDirectory(_tempFolderPath, true);
    }

    private void StartSapEventListeners()
    {
        _sapMonitor = new SapSessionMonitor();

        var webTransactionAttribute = "sapweb-ses-transaction";
        var webProgramAttribute = "sapweb-ses-program";
        var ui5AppIdAttribute = "ui5-ses-appId";
        var ui5TechnicalAttribute = "ui5-ses-technicalName";

        _webMonitor = _sapMonitor.WebMonitorStart(
            [webTransactionAttribute, webProgramAttribute, ui5AppIdAttribute, ui5TechnicalAttribute],
            OnSapEvent);

        // A null monitor aborts Initialize with an exception, so a successful Initialize always
        // leaves both monitors running.
        if (_webMonitor == null)
            throw new ArgumentException("Sap Project Monitor failed to initialize web monitoring");

        var winTransactionAttribute = "sapTransaction";
        var winProgramAttribute = "SapProgram";

        _winMonitor = _sapMonitor.WinMonitorStart(
            [winTransactionAttribute, winProgramAttribute],
            OnSapEvent);

        if (_winMonitor == null)
            throw new ArgumentException("Sap Project Monitor failed to initialize windows monitoring");
    }

    private void StopSapEventListeners()
    {
        if (_webMonitor != null)
        {
            _logger.Debug?.Write("StopSapEventListeners ::: STOP web monitor");
            _sapMonitor.WebMonitorStop(_webMonitor);
            // Clearing the field makes a repeated stop call skip this monitor.
            _webMonitor = null;
        }

        if (_winMonitor != null)
        {
            _logger.Debug?.Write("StopSapEventListeners ::: STOP win monitor");
            _sapMonitor.WinMonitorStop(_winMonitor);
            _winMonitor = null;
        }
    }

    private Task OnFlushAsync(CancellationToken token)
    {
        return Task.Run(async () =>
        {
            _logger.Debug?.Write("OnFlushAsync ::: START");

            try
            {
                // The monitors are stopped before processing so no further event changes _data or
                // the file counter while they are written out.
                StopSapEventListeners();

                var dataFiles = ProcessFiles();
                foreach (var dataFile in dataFiles)
                {
                    _logger.Debug?.Write($"OnFlushAsync ::: AttachDocument {dataFile}");
                    await _attachDocumentService.AttachDocument(dataFile, Tags, token);
                }
            }
            catch (Exception e)
            {
                // Any failure, including a failed attachment, is only logged; the remaining files
                // are not attached, and the finally block still deletes the folder.
                _logger.Debug?.Write($"OnFlush ::: EX: {e}");
            }
            finally
            {
                DeleteTemporaryFolder();
            }

            _logger.Debug?.Write("OnFlush ::: END");
        });
    }

    private List<string> ProcessFiles()
    {
        _context["finished"] = "True";
        _context["endTime"] = DateTime.UtcNow.ToString(CultureInfo.InvariantCulture);

        // we hit the condition to split the resulting output in another file or we finished when we only had events < MaxFileSize from our last split
        if (_filesCounter == 0 || _data.Count > 0)
        {
            var jsonData = JsonConvert.SerializeObject(_data);
            // With no events and no earlier split, _filesCounter is 0, so "[]" is written as
            // data1.json and one output file is produced even when nothing was recorded.
            _filesCounter++;
            _fileSystemService.TryWriteAllText(Path.Combine(_tempFolderPath, $"data{_filesCounter}.json"), jsonData);
        }

        var outputFiles = new List<string>();
        for (var i = 1; i <= _filesCounter; i ++)
        {
            // An unreadable data file is skipped, so the returned list can hold fewer paths than
            // the counter.
            if (!_fileSystemService.TryReadAllText(Path.Combine(_tempFolderPath, $"data{i}.json"), out string data))
            {
                _logger.Debug?.Write($"ProcessFiles ::: data{i}.json file not read");
                continue;
            }

            var body = JArray.Parse(data);
            // Every output file gets the same context, so all parts share startTime, endTime and
            // finished.
            var payload = new { context = _context, body = body };
            var jsonOut = payload.ToJson(Formatting.None, false, true);

            var outFile = Path.Combine(_tempFolderPath, $"{FileName}{i}.json");
            outputFiles.Add(outFile);
            _fileSystemService.TryWriteAllText(outFile, jsonOut);
        }

        return outputFiles;
    }

    private void OnSapEvent(EventInfoTriggerArgs args)
    {
        // Events without session attributes are still recorded, carrying only these two trigger
        // fields.
        var data = new Dictionary<string, object> {{ "triggerType", "SapSessionTrigger" }, {"triggerName", "SAP Session Attributes Change Trigger"}};

        if (args.EventInfo?.SapSessionAttributesInfo != null)
        {
            var sapData = args.EventInfo.SapSessionAttributesInfo;
            data["session"] = sapData.SourceSession;
            data["args"] = (Dictionary<string, object>)sapData.Attributes;
        }

        _data.Add(data);
        // The whole list is reserialized on every event, so the check measures the total including
        // the new event; if adding an event moves the length from 101,000 to 101,500 characters,
        // the cap of 101,376 is passed and that event is written with the rest, so a file can
        // exceed the cap by up to one event.
        var json = _data.ToJson(Formatting.None, false, true);

        _logger.Debug?.Write($"OnSapEvent ::: json length = {json.Length} vs maxFileSize = {MaxFileSize}");
        if (json.Length < MaxFileSize)
            return; // continue filling the data

        // we reached the max json size. start a new file
        _filesCounter++;
        var eventFile = Path.Combine(_tempFolderPath, $"data{_filesCounter}.json");
        _fileSystemService.TryWriteAllText(eventFile, json);
        // After the split the next event starts an empty list, and leftover events are written by
        // ProcessFiles at flush time.
        _data = [];
    }
}
