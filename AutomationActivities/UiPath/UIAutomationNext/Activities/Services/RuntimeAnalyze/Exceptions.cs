/*
 * Defines the exceptions that runtime analysis raises when a popup, changed target or anchor, SAP
 * GUI scripting problem or recovered target blocks an activity. Every type derives from
 * BaseRuntimeException, so catching that class, UiAutomationException or
 * IRuntimeA4RNonRetryableException catches all of them. The popup types form a second level under
 * PopupDetectedException, which adds a list of PopupDetection items. Each class offers an empty
 * constructor and one that passes a message and inner exception straight to the base.
 */
using UiPath.UIAutomationNext.Activities.Services.RuntimeAnalyze.Models;
using UiPath.UIAutomationNext.Exceptions;

namespace UiPath.UIAutomationNext.Activities.Services.RuntimeAnalyze;


/// <summary>
/// Root of this hierarchy; it carries both the UiAutomationException base and the
/// IRuntimeA4RNonRetryableException interface, so subclasses inherit both without declaring them.
/// </summary>
[Serializable]
public class BaseRuntimeException : UiAutomationException, IRuntimeA4RNonRetryableException
{
    public BaseRuntimeException() : base() { }

    public BaseRuntimeException(string message, Exception? innerException = null) : base(message, innerException) { }
}

/// <summary>
/// Catching this class catches all five popup variants below, and each of them exposes PopupInfo.
/// </summary>
[Serializable]
public class PopupDetectedException : BaseRuntimeException
{
    public PopupDetectedException() : base() { }

    public PopupDetectedException(string message, Exception? innerException = null) : base(message, innerException) { }

    /// <summary>
    /// No constructor sets this, so it stays null until code in the same assembly assigns it after
    /// construction.
    /// </summary>
    internal List<PopupDetection> PopupInfo { get; set; }
}

[Serializable]
public class BrowserAlertDetectedException : PopupDetectedException
{
    public BrowserAlertDetectedException() : base() { }

    public BrowserAlertDetectedException(string message, Exception? innerException = null) : base(message, innerException) { }
}

[Serializable]
public class DesktopAppPopupDetectedException : PopupDetectedException
{
    public DesktopAppPopupDetectedException() : base() { }

    public DesktopAppPopupDetectedException(string message, Exception? innerException = null) : base(message, innerException) { }
}

[Serializable]
public class BrowserPagePopupDetectedException : PopupDetectedException
{
    public BrowserPagePopupDetectedException() : base() { }

    public BrowserPagePopupDetectedException(string message, Exception? innerException = null) : base(message, innerException) { }
}

[Serializable]
public class FindTargetBlockedException : PopupDetectedException
{
    public FindTargetBlockedException() : base() { }

    public FindTargetBlockedException(string message, Exception? innerException = null) : base(message, innerException) { }
}

[Serializable]
public class PopupCouldNotBeClosedException : PopupDetectedException
{
    public PopupCouldNotBeClosedException() : base() { }

    public PopupCouldNotBeClosedException(string message, Exception? innerException = null) : base(message, innerException) { }
}

[Serializable]
public class TargetOrAnchorTargetChangedException : BaseRuntimeException
{
    public TargetOrAnchorTargetChangedException() : base() { }

    /// <summary>
    /// Unlike the popup types, this constructor requires the inner exception argument and declares
    /// it non-nullable.
    /// </summary>
    public TargetOrAnchorTargetChangedException(string message, Exception innerException) : base(message, innerException) { }
}

[Serializable]
public class TargetOrAnchorChangedException : BaseRuntimeException
{
    public TargetOrAnchorChangedException() : base() { }

    /// <summary>
    /// This type can carry only a message; no constructor accepts an inner exception.
    /// </summary>
    public TargetOrAnchorChangedException(string message) : base(message) { }
}

[Serializable]
public class SapGuiScriptingException : BaseRuntimeException
{
    public SapGuiScriptingException() : base() { }

    /// <summary>
    /// The inner exception has no default here, so callers must pass it, though null is allowed.
    /// </summary>
    public SapGuiScriptingException(string message, Exception? innerException) : base(message, innerException) { }
}

[Serializable]
public class UnexpectedAnchorPositionException : BaseRuntimeException
{
    public UnexpectedAnchorPositionException() : base() { }

    public UnexpectedAnchorPositionException(string message, Exception innerException) : base(message, innerException) { }
}

[Serializable]
public class FailedWithRecoveredTargetException : BaseRuntimeException
{
    public FailedWithRecoveredTargetException() : base() { }

    public FailedWithRecoveredTargetException(string message, Exception innerException) : base(message, innerException) { }
}
