/*
 * Holds one immutable set of text-analysis filter values: how text is read, an accuracy and the
 * text, plus a live accuracy, the live text and a flag for whether live text is available. The
 * constructor is private and every property has a private init, so instances come only from the
 * shared Empty value or the two From factories. The three-argument From forwards to the
 * six-argument one with the live values cleared. As a record, two instances are equal when all six
 * fields match.
 */
using UiPath.UIAutomationNext.Enums;

namespace UiPath.UIAutomationNext.Activities.Design.Recorder
{
    internal record AdvancedAnalysisFilters
    {
        /// <summary>
        /// Built by the private constructor, so both accuracies are 1, both strings are null, the
        /// flag is false and TextMethod is the enum's default value.
        /// </summary>
        public static AdvancedAnalysisFilters Empty { get; } = new();
        
        /// <summary>
        /// These initializers run inside the private constructor, so the value 1 survives only on
        /// Empty; both From overloads overwrite both accuracies.
        /// </summary>
        private readonly double _accuracy = 1;
        private readonly double _liveAccuracy = 1;
        private readonly string _text;
        private readonly string _liveText;
        private readonly bool _isLiveTextAvailable;
        private readonly GetTextMethod _textMethod;

        private AdvancedAnalysisFilters()
        {
        }

        public double Accuracy
        {
            get => _accuracy;
            private init => _accuracy = value;
        }

        public double LiveAccuracy
        {
            get => _liveAccuracy;
            private init => _liveAccuracy = value;
        }

        public string Text
        {
            get => _text;
            private init => _text = value;
        }

        public string LiveText
        {
            get => _liveText;
            private init => _liveText = value;
        }

        public bool IsLiveTextAvailable
        {
            get => _isLiveTextAvailable;
            private init => _isLiveTextAvailable = value;
        }

        public GetTextMethod TextMethod
        {
            get => _textMethod;
            private init => _textMethod = value;
        }

        public static AdvancedAnalysisFilters From(
            GetTextMethod textMethod,
            double accuracy,
            string text)
        {
            // The live values become 0, null and false, so LiveAccuracy here is 0, not the 1 seen
            // on Empty.
            return From(
                textMethod,
                accuracy,
                text,
                0,
                null,
                false);
        }
        
        public static AdvancedAnalysisFilters From(
            GetTextMethod textMethod,
            double accuracy,
            string text,
            double liveAccuracy,
            string liveText,
            bool isLiveTextAvailable)
        {
            return new AdvancedAnalysisFilters
            {
                TextMethod = textMethod,
                Accuracy = accuracy,
                LiveAccuracy = liveAccuracy,
                LiveText = liveText,
                Text = text,
                IsLiveTextAvailable = isLiveTextAvailable,
            };
        }
    }
}
