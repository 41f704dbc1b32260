/*
 * Writes matched schema data into the target chosen by the target schema's technology. Word,
 * PowerPoint and Excel targets first turn the schema matching into data tables and hand them to
 * their writer services. Google Sheets and PDF targets get the matching itself. A single-input
 * target is filled by placing the data on the clipboard as text and HTML and sending a paste
 * shortcut to the target node. Any other technology tries to attach the request's debugger scope
 * and then hands the whole request to the driver-based executor, whose result code is returned.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Input;
using UiPath.Semantic.Activities.Enums;
using UiPath.Semantic.Activities.Extensions;
using UiPath.Semantic.Activities.Models;
using UiPath.Semantic.Activities.Services.Contracts;
using UiPath.UIAutomationNext.Contracts;
using UiPath.UIAutomationNext.Contracts.ActivityActions;
using UiPath.UIAutomationNext.Enums;
using UiPath.UIAutomationNext.Extensions;
using UiPath.UIAutomationNext.Models;
using UiPath.UIAutomationNext.Models.ActivityActions;
using NKeyModifiersExtensions = UiPath.UIAutomationNext.Extensions.NKeyModifiersExtensions;
using InputMethod = UiPath.UIAutomationNext.Enums.InputMethod;

namespace UiPath.Semantic.Activities.Services
{
    internal class ExecuteSchemaService : IExecuteSchemaService
    {
        private readonly IDriverService _driverService;
        private readonly IExcelService _excelService;
        private readonly IWordService _wordService;
        private readonly IPowerPointService _powerPointService;
        private readonly IPdfService _pdfService;
        private readonly IGoogleSheetsService _googleSheetsService;
        private readonly IExecuteSchemaWithDriverService _executeSchemaWithDriverService;
        private readonly IActivityActionService _activityActionService;
        private readonly IClipboardScopeFactory _clipboardScopeFactory;
        private readonly IDataTableService _dataTableService;
        private readonly IValueTransformationService _valueTransformationService;

        public ExecuteSchemaService(
            IDriverService driverService,
            IExecuteSchemaWithDriverService executeSchemaWithDriverService,
            IExcelService excelService,
            IWordService wordService,
            IPowerPointService powerPointService,
            IPdfService pdfService,
            IGoogleSheetsService googleSheetsService,
            IActivityActionService activityActionService,
            IClipboardScopeFactory clipboardScopeFactory,
            IDataTableService dataTableService,
            IValueTransformationService valueTransformationService
        )
        {
            this._executeSchemaWithDriverService = executeSchemaWithDriverService;
            this._driverService = driverService;
            this._excelService = excelService;
            this._powerPointService = powerPointService;
            this._wordService = wordService;
            this._pdfService = pdfService;
            this._googleSheetsService = googleSheetsService;
            this._clipboardScopeFactory = clipboardScopeFactory;
            this._activityActionService = activityActionService;
            this._dataTableService = dataTableService;
            this._valueTransformationService = valueTransformationService;
        }

        /// <summary>
        /// Technologies are checked in a fixed order and the first match returns. Every branch
        /// except the driver fallback reports Success once its awaited call completes, so failures
        /// there surface only as exceptions.
        /// </summary>
        public async Task<SchemaExecutionResultCode>
            ExecuteAsync(ExecuteSchemaRequest request, CancellationToken token)
        {
            if (request.SchemaMatching.TargetSchema.Technology == DetectionType.Word)
            {
                // The cast throws InvalidCastException if the detection data is not Word detection
                // data; the PowerPoint branch has the same requirement for its own type.
                var detectionData = (WordDetectionData) request.SchemaMatching.TargetSchema.DetectionData;
                var dataTables = await _dataTableService.GetDataTablesFromSchemaMatching(request.SchemaMatching, token);

                await this._wordService.WriteSchemaAsync(request.IndicateTargetData.Node, detectionData.Selection,
                    dataTables, token);

                return SchemaExecutionResultCode.Success;
            }

            if (request.SchemaMatching.TargetSchema.Technology == DetectionType.PowerPoint)
            {
                var detectionData = (PowerPointDetectionData) request.SchemaMatching.TargetSchema.DetectionData;
                var dataTables = await _dataTableService.GetDataTablesFromSchemaMatching(request.SchemaMatching, token);
                await this._powerPointService.WriteSchemaAsync(
                    request.IndicateTargetData.Node,
                    detectionData.Selection,
                    dataTables,
                    token);

                return SchemaExecutionResultCode.Success;
            }

            if (request.SchemaMatching.TargetSchema.Technology == DetectionType.Excel)
            {
                // A held Alt key could change what the Excel writer's input does, so when
                // requested and either Alt key is currently down, a release-modifier sequence is
                // sent to the schema node first.
                if (request.EnsureAltKeyReleased)
                {
                    if (Keyboard.IsKeyDown(Key.LeftAlt) || Keyboard.IsKeyDown(Key.RightAlt))
                    {
                        var node = request.SchemaMatching.TargetSchema.Node;
                        // The value passed as the delay between keys is 100 here, against 500 for
                        // the single-input paste.
                        await this.SendKeyboardShortcutsAsync(node, NKeyModifiers.Alt.GetReleaseModifiersText(), 100,
                            token);
                    }
                }

                // Tables are built only after any Alt release has been sent.
                DataTable[] dataTables =
                    await _dataTableService.GetDataTablesFromSchemaMatching(request.SchemaMatching, token);
                await this._excelService.WriteSchemaAsync(
                    request.SchemaMatching,
                    dataTables,
                    token);

                return SchemaExecutionResultCode.Success;
            }

            if (request.SchemaMatching.TargetSchema.Technology == DetectionType.GoogleSheet)
            {
                // These two services take the schema matching directly; no data tables are built
                // here.
                await this._googleSheetsService.WriteSchemaAsync(request.SchemaMatching, token);

                return SchemaExecutionResultCode.Success;
            }

            if (request.SchemaMatching.TargetSchema.Technology == DetectionType.Pdf)
            {
                await this._pdfService.FillPdfAsync(request.SchemaMatching, token);

                return SchemaExecutionResultCode.Success;
            }

            if (request.SchemaMatching.TargetSchema.Technology == DetectionType.SingleInput)
            {
                await ExecuteSingleInputAsync(request, token);
                return SchemaExecutionResultCode.Success;
            }
            else
            {
                // The attach result is not checked; the driver executor runs whether or not
                // attaching succeeded.
                await TryAttachDebuggerAsync(request, token);
            }

            var result = await this._executeSchemaWithDriverService.ExecuteAsync(request, token);

            return result.ResultCode;
        }

        
        /// <summary>
        /// The clipboard scope is disposed when the try block exits, after the paste shortcut has
        /// been sent. A TaskCanceledException is swallowed here, so ExecuteAsync still reports
        /// Success after a cancelled paste.
        /// </summary>
        private async Task ExecuteSingleInputAsync(ExecuteSchemaRequest request, CancellationToken token)
        {
            try
            {
                using var scope = this._clipboardScopeFactory.CreateScope();

                string text = await this.GetStringRepresentationAsync(request.SchemaMatching, token);
                // HTML may fall back to plain text only when the indicated input type is Text; a
                // null IndicateTargetData counts as not Text.
                string html = await GetHtmlRepresentationAsync(request.SchemaMatching, request.IndicateTargetData?.SingleInputType == SingleInputType.Text, token);

                scope.SetData(new ClipboardData
                {
                    Html = html,
                    Text = text
                });

                // The target app is brought to the foreground before the keys are sent so the
                // paste reaches it.
                await this._driverService.ToForegroundSafe(request.TargetApp, 0, token);

                // Single() throws unless exactly one raw element exists, and the cast requires
                // that element to be an IRawUiNodeElement.
                var nodeX = ((IRawUiNodeElement) request.SchemaMatching.TargetSchema.RawElements.Single()).Node;
                await this.SendKeyboardShortcutsAsync(
                    nodeX,
                    GetPasteShortcut(request),
                    500,
                    token);
            }
            catch (TaskCanceledException)
            {
            }
            
        }

        /// <summary>
        /// Tables are sorted with the key "not a PlainElementsDataTable", and false sorts before
        /// true, so plain-element tables come first. OrderBy is stable, so the rest keep their
        /// order: [T1, P, T2] becomes [P, T1, T2]. Each table's HTML is then written on its own
        /// line.
        /// </summary>
        internal async Task<string> GetHtmlRepresentationAsync(SchemaMatching schemaMatching, bool allowPlainText, CancellationToken token)
        {
            var dataTables = (await _dataTableService.GetDataTablesFromSchemaMatching(schemaMatching, token)).OrderBy(x => !(x is PlainElementsDataTable)).ToList();

            var sb = new System.Text.StringBuilder();
            foreach (DataTable row in dataTables)
            {
                sb.AppendLine(row.GetTableAsHtml(allowPlainText));
            }

            return sb.ToString();
        }
        
        /// <summary>
        /// A null or empty source schema gives an empty string without calling the transformation
        /// service.
        /// </summary>
        internal async Task<string> GetStringRepresentationAsync(SchemaMatching schemaMatching, CancellationToken token)
        {
            var sourceSchema = schemaMatching.SourceSchema;
            if (sourceSchema is null || sourceSchema.IsEmpty)
            {
                return string.Empty;
            }

            var allRows = schemaMatching.ParseSourceSchemaByRow().ToList();

            // All rows are flattened into one array so that a single transformation call covers
            // every element before any text is built.
            await _valueTransformationService.TransformElementsAsync(allRows.SelectMany(e => e).ToArray(), token);

            var sb = new System.Text.StringBuilder();
            // Each row is appended through AppendInlineSchema using only the source elements of
            // its pairs.
            allRows.ForEach(row => sb.AppendInlineSchema(row.Select(r => r.SourceElement)));

            return sb.ToString();
        }

        /// <summary>
        /// Sends one shortcut string to the node without clicking or activating first, using
        /// SetFocus as the input method.
        /// </summary>
        private async Task SendKeyboardShortcutsAsync(IUiNodeX node, string shortcut, int delayBetweenKeys, CancellationToken token)
        {
            await this._activityActionService.SendKeyboardShortcutsAsync(new KeyboardShortcutData
            {
                NodeX = node,
                ClickBeforeMode = NClickMode.No,
                InputMethod = InputMethod.SetFocus,
                DelayBetweenKeys = delayBetweenKeys,
                ActivateBefore = false,
                Shortcuts = new List<string> {shortcut}
            }, token);
        }

        /// <summary>
        /// Returns false when there is no debugger scope. It returns true at once if the scope is
        /// already attached. Otherwise it returns whatever AttachAsync reports for the target app.
        /// </summary>
        private static async Task<bool> TryAttachDebuggerAsync(ExecuteSchemaRequest request, CancellationToken token)
        {
            if (request.DebuggerScope == null)
            {
                return false;
            }

            if (request.DebuggerScope.IsAttached)
            {
                return true;
            }

            return await request.DebuggerScope.AttachAsync(request.TargetApp, token);
        }

        /// <summary>
        /// Builds Ctrl+V as shortcut text and then adds prefixes. When the indicated application
        /// matches the one hard-coded process name, compared case-insensitively, a newline goes
        /// before the paste. When Alt release is requested, the Alt-release text goes in front of
        /// everything. With both, the order is Alt release, newline, Ctrl+V.
        /// </summary>
        private static string GetPasteShortcut(ExecuteSchemaRequest request)
        {
            var shortcut = new ShortcutInfo
            {
                KeyModifiers = NKeyModifiers.Ctrl
            };

            shortcut.AddKey(new KeyInfo("v"));

            var pasteShortcut = shortcut.ComposeAsText();
            var targetAppName = request.IndicateTargetData?.Application;
            var appName = targetAppName;
            if (!string.IsNullOrEmpty(appName) && "notepad++.exe".Equals(appName, StringComparison.OrdinalIgnoreCase))
            {
                pasteShortcut = Environment.NewLine + pasteShortcut;
            }

            if (request.EnsureAltKeyReleased)
            {
                pasteShortcut = NKeyModifiers.Alt.GetReleaseModifiersText() + pasteShortcut;
            }

            return pasteShortcut;
        }
    }

}
