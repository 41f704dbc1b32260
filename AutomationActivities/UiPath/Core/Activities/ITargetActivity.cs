namespace UiPath.Core.Activities
{
    /// <summary>
    /// A classic activity that acts on the UI element its target finds.
    /// </summary>
    public interface ITargetActivity
    {
        Target Target { get; set; }
    }
}
