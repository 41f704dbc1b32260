using System.Activities;

namespace UiPath.Core.Activities
{
    /// <summary>
    /// A classic activity that may act on a disabled UI element; left unset, the project setting decides.
    /// </summary>
    public interface IAlterIfDisabledActivity
    {
        InArgument<bool> AlterIfDisabled { get; set; }
    }
}
