/*
 * Flattens the fuzzy-check filter state of an advanced selector editor view model into a
 * JSON-serializable object. FromViewModel reads the saved text and method choices from the view
 * model's Selector, and the live text, accuracies, change flags and mismatch types from the view
 * model itself. Enum-typed properties are written as member names rather than numbers through
 * Newtonsoft's StringEnumConverter.
 */
using System.Linq;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using UiPath.UIAutomationNext.Activities.Design.PlatformWeb.Communication.Commands.DTOs;
using UiPath.UIAutomationNext.Enums;
using UiPath.UIAutomationNext.Shared.Enums;
using UiPath.UIAutomationNext.Shared.PlatformWeb.Models;

namespace UiPath.UIAutomationNext.Shared.PlatformWeb.Communication.Commands.DTOs
{
    // ReSharper disable PropertyCanBeMadeInitOnly.Global
    // ReSharper disable UnusedAutoPropertyAccessor.Global

    class FuzzyFiltersDto
    {
        /// <summary>
        /// Text is the value stored on the selector while LiveText comes from the view model, so
        /// the two may differ.
        /// </summary>
        public string Text { get; set; }

        public string LiveText { get; set; }
        
        public double Accuracy { get; set; }
        
        public double LiveAccuracy { get; set; }

        [JsonConverter(typeof(StringEnumConverter))]
        public GetTextMethod TextMethod { get; set; }

        /// <summary>
        /// Holds one entry per item of the selector's FuzzyCheckTextMethods, in the same order,
        /// each built by FuzzyCheckMethodDto.FromEnumValue.
        /// </summary>
        public FuzzyCheckMethodDto[] TextMethods { get; set; }

        public bool HasTextMethodChanges { get; set; }

        public bool HasAccuracyChanges { get; set; }

        public bool HasTextChanges { get; set; }

        /// <summary>
        /// Copied from the view model's HasFilterChanges rather than derived from the three flags
        /// above.
        /// </summary>
        public bool HasChanges { get; set; }

        #region Mismatch type related

            [JsonConverter(typeof(StringEnumConverter))]
            public MismatchType AccuracyMismatchType { get; set; }
            [JsonConverter(typeof(StringEnumConverter))]
            public MismatchType TextMismatchType { get; set; }

        #endregion

        /// <summary>
        /// Needs a non-null view model, Selector and FuzzyCheckTextMethods, since Select throws on
        /// a null source.
        /// </summary>
        public static FuzzyFiltersDto FromViewModel(AdvancedSelectorEditorViewModel viewModel)
        {
            return new FuzzyFiltersDto
            {
                Accuracy = viewModel.Accuracy,
                AccuracyMismatchType = viewModel.AccuracyMismatchType,
                HasAccuracyChanges = viewModel.HasAccuracyChanges,
                HasChanges = viewModel.HasFilterChanges,
                HasTextChanges = viewModel.HasFuzzyCheckTextChanges,
                HasTextMethodChanges = viewModel.HasFuzzyCheckTextMethodChanges,
                LiveAccuracy = viewModel.LiveAccuracy,
                LiveText = viewModel.LiveFuzzyCheckText,
                Text = viewModel.Selector.FuzzyCheckText,
                TextMismatchType = viewModel.FuzzyCheckTextMismatchType,
                TextMethod = viewModel.Selector.FuzzyCheckTextMethod,
                TextMethods = viewModel.Selector.FuzzyCheckTextMethods.Select(FuzzyCheckMethodDto.FromEnumValue).ToArray(),
            };
        }
    }
}
