/*
 * Describes which detection approach to use, optionally with a custom model identifier or a
 * universal extractor type. It also pairs a source description with a target description, together
 * with their app identifiers and a last-used time. Implicit conversions let a plain DetectionType
 * or a ClassifierSourceType be passed wherever DetectionTypeData is expected.
 */
using System;
using UiPath.Semantic.Activities.Attributes;
using UiPath.Semantic.Activities.Enums;

namespace UiPath.Semantic.Activities.Models
{
    internal record DetectionTypeData
    {
        /// <summary>
        /// Because this is a record, comparisons are by value: an instance equals None only when
        /// its type is None, it has no identifier and its extractor type is the default.
        /// </summary>
        public static DetectionTypeData None { get; } = new DetectionTypeData(DetectionType.None);

        public DetectionTypeData() { }

        public DetectionTypeData(DetectionType detectionType)
        {
            DetectionType = detectionType;
        }

        public DetectionTypeData(DetectionType detectionType, string id)
        {
            DetectionType = detectionType;
            CustomModelIdentifier = id;
        }

        public DetectionTypeData(DetectionType detectionType, UniversalExtractorType universalExtractorType)
        {
            DetectionType = detectionType;
            UniversalExtractorType = universalExtractorType;
        }

        public DetectionType DetectionType { get; init; }

        public string CustomModelIdentifier { get; init; }

        public UniversalExtractorType UniversalExtractorType { get; set; }

        public static implicit operator DetectionTypeData(DetectionType detectionType)
        {
            return new DetectionTypeData(detectionType);
        }

        public static implicit operator DetectionTypeData(ClassifierSourceType classifierSourceType)
        {
            // Copies both the detection type and the universal extractor type from the classifier
            // source; the custom identifier stays null.
            return new DetectionTypeData(classifierSourceType.DetectionType)
            {
                UniversalExtractorType = classifierSourceType.UniversalExtractorType
            };
        }

        public override string ToString()
        {
            // The identifier is shown only when non-empty, giving "Type: X, Identifier: m1" rather
            // than just "Type: X".
            if (!string.IsNullOrEmpty(CustomModelIdentifier))
            {
                return $"Type: {DetectionType}, Identifier: {CustomModelIdentifier}";
            }

            return $"Type: {DetectionType}";
        }
    }

    internal class DetectionTypeDataPair
    {
        public DetectionTypeData Source { get; init; }

        public DetectionTypeData Target { get; init; }

        public string SourceAppIdentifier { get; init; }

        public string TargetAppIdentifier { get; init; }

        /// <summary>
        /// The only settable member of the pair, so a stored pair's last-used time can be updated
        /// in place.
        /// </summary>
        public DateTime LastUsed { get; set; }
    }
}
