/*
 * Settable data holder for an extraction request. It carries the configurations, the target app,
 * dialog texts, display flags, the extraction content, an owner window handle and a callback for
 * fetching more configurations. It contains no logic.
 */
using System;
using System.Collections.Generic;
using UiPath.UIAutomationNext.Activities.Design.Client.Contracts;
using UiPath.UIAutomationNext.API.Models;
using UiPath.UIAutomationNext.Contracts;

namespace UiPath.UIAutomationNext.Activities.Design.Client.Models
{
    public class ExtractDataRequest : IExtractDataRequest
    {
        public IEnumerable<IExtractDataConfiguration> Configs { get; set; }

        public TargetAppDto TargetApp { get; set; }

        public string ConfirmationDialogMessage { get; set; }

        public string InvalidTargetMessage { get; set; }

        public bool IsAutoFullTableExtraction { get; set; }

        public bool ReverseSaveCloseButtons { get; set; }

        public bool UseApolloTheme { get; set; }

        /// <summary>
        /// The caller supplies this callback, which receives two nodes, a target app and a
        /// cancellation token and returns configurations asynchronously; this class only stores it.
        /// </summary>
        public Func<IUiNodeX, TargetAppDto, IUiNodeX, System.Threading.CancellationToken, System.Threading.Tasks.Task<IEnumerable<IExtractDataConfiguration>>> GetConfigsAsync { get; set; }

        public string ExtractionContent { get; set; }

        public IntPtr Owner { get; set; }
    }
}
