/*
 * Exception for a browser that semantic activities do not support. It is marked non-retryable, and
 * its message is formatted from an activity name, which defaults to a resource string.
 */
using System;
using UiPath.UIAutomationNext.Exceptions;
using UiPath.UIAutomationNext.Properties;

namespace UiPath.Semantic.Activities.Exceptions;

[Serializable]
public class UnsupportedBrowserException : UiAutomationException, IRuntimeA4RNonRetryableException
{
    public UnsupportedBrowserException()
        : this(UiPath_UIAutomationNext.This) { }

    public UnsupportedBrowserException(string activityName)
        : base(Strings.GetSemanticBrowserNotSupportedError(activityName)) { }
}
