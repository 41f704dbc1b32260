/*
 * Immutable description of what a classifier runs on: a detection type, an extractor type and an
 * optional screen region, all set only through initializers.
 */
using System.Drawing;
using UiPath.Semantic.Activities.Enums;

namespace UiPath.Semantic.Activities.Models
{
    internal record ClassifierSourceType
    {
        /// <summary>
        /// Shared sentinel with DetectionType.None, while the other members keep their defaults, so
        /// Region is null. As a record, an equal instance built elsewhere compares equal to it.
        /// </summary>
        public static readonly ClassifierSourceType None = new() { DetectionType = DetectionType.None };

        public DetectionType DetectionType
        {
            get => this._detectionType;
            init => this._detectionType = value;
        }

        private readonly DetectionType _detectionType;

        public UniversalExtractorType UniversalExtractorType
        {
            get => this._universalExtractorType;
            init => this._universalExtractorType = value;
        }

        private readonly UniversalExtractorType _universalExtractorType;

        public Rectangle? Region
        {
            get => this._region;
            init => this._region = value;
        }

        private readonly Rectangle? _region;
    }
}
