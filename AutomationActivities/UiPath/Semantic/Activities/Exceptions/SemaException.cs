/*
 * Exception types for semantic activities. SemaException derives from UiAutomationException and
 * carries a message with an optional inner exception. UniversalExtractorFailedException builds on
 * it with a fixed resource message for data that could not be extracted.
 */
using System;
using Microsoft.VisualBasic;
using UiPath.UIAutomationNext.Properties;
using UiPath.UIAutomationNext.Exceptions;

namespace UiPath.Semantic.Activities.Exceptions
{
    [Serializable]
    public class UniversalExtractorFailedException : SemaException
    {
        public UniversalExtractorFailedException()
            : base(UiPath_UIAutomationNext.UnableToExtractData) { }

        public UniversalExtractorFailedException(Exception innerException)
            : base(UiPath_UIAutomationNext.UnableToExtractData, innerException) { }
    }
    [Serializable]
    public class SemaException: UiAutomationException
    {
        /// <summary>
        /// Delegates to the two-argument constructor with no inner exception.
        /// </summary>
        public SemaException(string message)
            : this (message, null) { }

        public SemaException(string message, Exception innerException)
            : base(message, innerException) { }
    }
}
