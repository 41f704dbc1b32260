/*
 * Result of ExtractDataAsync: the app, table and next-link targets, extraction type, settings,
 * metadata, limits, interaction mode, extracted DataTable, URL, application and browser type, plus
 * whether it was an edit.
 */
using System.Data;
using UiPath.UIAutomationNext.API.Models;
using UiPath.UIAutomationNext.Enums;
using UiPath.UIAutomationNext.Models.ExtractData;

namespace UiPath.UIAutomationNext.Activities.Design.Client.Contracts
{
    public interface IExtractDataResponse
    {
        TargetAppDto AppDto { get; }

        TargetAnchorableDto TargetDto { get; set; }

        TargetAnchorableDto NextLinkDto { get; set; }

        ExtractType ExtractionType { get; set; }

        string TableSettings { get; set; }

        string Metadata { get; set; }

        LimitType LimitType { get; set; }

        int LimitCount { get; set; }

        /// <summary>
        /// InteractionMode is nullable, unlike the other enum properties here.
        /// </summary>
        NInteractionMode? InteractionMode { get; set; }

        DataTable DataTable { get; set; }

        string Url { get; set; }

        string Application { get; set; }

        NBrowserType BrowserType { get; set; }

        bool IsEdit { get; set; }
    }
}
