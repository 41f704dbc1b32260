using System.Collections.Generic;
using UiPath.Api.Attributes;

namespace UiPath.Studio.Activities.Api.DialogServices;

/// <summary>
/// Title and DialogTitle are separate properties. DialogTitle requires ShowMessageDialogv1 and, per
/// its doc, falls back to "Message" when null.
/// </summary>
[FeatureRequirement("DialogServiceV1")]
public sealed class Dialog
{
    public string Title { get; set; }
    public string Content { get; set; }
    /// <summary>
    /// All allowed values for <see cref="Icon"/> are present in <see cref="DialogIconKeys"/>
    ///
    /// This value can be:<br/>
    /// - null <br/>
    /// - a valid key for the built in dialog icons <see cref="DialogIconKeys"/><br/>
    /// - an arbitrary absolute URI <b>using a trusted host</b><br />
    /// - a file name without a full stop character at the beginning of the string
    ///   (without slash) - the assets folder path will be prepended in the dialog provider.<br />
    /// - a string starting with a full stop character indicating a file name qualified
    ///   in an assets folder from the server.
    /// </summary>
    public string Icon { get; set; }
    /// <summary>
    /// Get-only and created empty, so callers add buttons to this list rather than replacing it,
    /// and it is never null.
    /// </summary>
    public List<Button> Actions { get; } = new();

    /// <summary>
    /// Sets the value of the title headers displayed in the modal dialog.
    /// When set to null, the default header value is "Message" due to the dialog
    /// starting in error mode by default
    /// </summary>
    [FeatureRequirement("ShowMessageDialogv1")]
    public string DialogTitle { get; set; }

}
