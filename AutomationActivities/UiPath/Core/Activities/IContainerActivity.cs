namespace UiPath.Core.Activities
{
    /// <summary>
    /// A classic activity that finds an element and runs its body in it; the targets inside are
    /// relative to that element.
    /// </summary>
    public interface IContainerActivity
    {
    }
}
