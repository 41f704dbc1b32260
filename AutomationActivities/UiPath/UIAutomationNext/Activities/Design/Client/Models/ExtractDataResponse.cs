/*
 * Settable data holder for an extraction result. It carries the app and target descriptors, the
 * extraction type, settings, metadata, limits, the extracted DataTable, the URL, the application,
 * the browser type and an edit flag. It contains no logic.
 */
using System.Data;
using UiPath.UIAutomationNext.Activities.Design.Client.Contracts;
using UiPath.UIAutomationNext.API.Models;
using UiPath.UIAutomationNext.Enums;
using UiPath.UIAutomationNext.Models.ExtractData;

namespace UiPath.UIAutomationNext.Activities.Design.Client.Models
{
    public class ExtractDataResponse : IExtractDataResponse
    {
        public TargetAppDto AppDto { get; set; }

        public TargetAnchorableDto TargetDto { get; set; }

        public TargetAnchorableDto NextLinkDto { get; set; }

        public ExtractType ExtractionType { get; set; }

        public string TableSettings { get; set; }

        public string Metadata { get; set; }

        public LimitType LimitType { get; set; }

        public int LimitCount { get; set; }

        /// <summary>
        /// The property is nullable, so a response can leave the interaction mode unset.
        /// </summary>
        public NInteractionMode? InteractionMode { get; set; }

        public DataTable DataTable { get; set; }

        public string Url { get; set; }

        public string Application { get; set; }

        public NBrowserType BrowserType { get; set; }

        public bool IsEdit { get; set; }
    }
}
