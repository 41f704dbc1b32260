using System;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using Newtonsoft.Json;
using UiPath.Semantic.Activities.Enums;
using UiPath.Semantic.Activities.Extensions;
using UiPath.UIAutomationNext.Contracts;
using UiPath.UIAutomationNext.Enums;
using UiPath.UIAutomationNext.Extensions;

namespace UiPath.Semantic.Activities.Models
{
    internal class IndicateElementData : IIndicatedData
    {
        /// <summary>
        /// Each new instance gets a fresh Id and a UTC timestamp unless an initializer supplies
        /// them.
        /// </summary>
        public string Id { get; init; } = Guid.NewGuid().ToString();

        public DateTime CreatedOn { get; init; } = DateTime.UtcNow;

        public ClassifierSourceType ClassifierSourceType { get; set; } = ClassifierSourceType.None;

        public IndicateElementData()
        {
        }

        /// <summary>
        /// Newtonsoft.Json uses this constructor instead of the public one when deserializing.
        /// </summary>
        [JsonConstructor]
        private IndicateElementData(ClassifierSourceType sourceType)
        {
            this.ClassifierSourceType = sourceType;
        }

        [JsonIgnore] //from input- only used internally
        public IUiNodeX Node { get; set; }

        [JsonIgnore] //from input- only used internally
        public IUiNodeX AppNode { get; set; }

        public Rectangle ImageArea { get; set; }

        //The browser favicon + app icon when the source is a desktop element or a named file (PDF, Excel, etc)
        public string IconBase64 { get; set; }

        //The image of the selected element + its container
        public string ImageBase64 { get; set; }

        /// <summary>
        /// Always follows ImageArea, so it cannot disagree with the captured rectangle; an area at
        /// (10,20) sized 300x200 gives 300x200.
        /// </summary>
        public Size ImageSize => this.ImageArea.Size;

        //The ratio of the displayed image on the screen to the bitmap
        //Is <1 on High DPI settings
        //e.g. bitmap of 1000px width is displayed on screen at 750px width- Image Scale = 0.75
        public float ImageScale { get; init; }

        public string ImageScaledBase64 { get; init; }

        public string Application { get; set; }

        public string Title { get; set; }

        public NBrowserType BrowserType { get; set; }

        public string Url { get; set; }

        public DetectionType InferredDetectionType { get; set; }

        public string FriendlyName { get; set; }

        public string FilePath { get; set; }

        public int FilePageIndex { get; init; }

        public int FilePageMaxCount { get; init; }

        public FilePageRange FilePageRange { get; set; }

        public PdfInfo PdfInfo { get; set; }

        public string GoogleSheetsRange { get; set; }

        public SheetRangeAddress ExcelRangeAddress { get; set; }

        public SingleInputType SingleInputType { get; set; }

        /// <summary>
        /// Any SingleInputType other than None counts as a text box.
        /// </summary>
        public bool IsTextBox => this.SingleInputType != SingleInputType.None;

        public bool IsRegion { get; set; }

        public string Text { get; set; }

        [JsonIgnore] //for internal use only
        public Schema ExtractedSchema { get; set; }

        [JsonIgnore] //for internal use only
        public string HistoryEntryId { get; set; }

        /// <summary>
        /// Null or empty HistoryEntryId gives false.
        /// </summary>
        [JsonIgnore]
        public bool IsFromHistory => !HistoryEntryId.IsNullOrEmpty();

        [JsonIgnore]
        public IDocumentIdentifiersContext DocumentIdentifiersContext { get; set; }

        public bool IsFromAutopilot { get; set; }

        public string CsvBase64 { get; set; }

        /// <summary>
        /// Returns the FilePath extension without its dot, e.g. "C:\docs\a.pdf" gives "pdf".
        /// Returns null for blank paths, paths without an extension, or any exception.
        /// </summary>
        public string GetFileType()
        {
            if (string.IsNullOrWhiteSpace(FilePath))
            {
                return null;
            }

            try
            {
                var extension = Path.GetExtension(FilePath);
                // GetExtension returns an empty string when there is no extension, which maps to
                // null here.
                return extension is not null && extension.StartsWith(".")
                    ? extension[1..]
                    : (string.IsNullOrWhiteSpace(extension)
                        ? null
                        : extension);
            }
            catch (Exception ex)
            {
                // Failures are traced and reported as an unknown type instead of being thrown.
                ex.Trace(TraceEventType.Error);
                return null;
            }
        }
    }
}
