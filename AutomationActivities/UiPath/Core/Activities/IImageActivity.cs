namespace UiPath.Core.Activities
{
    /// <summary>
    /// A classic activity that finds its target by an image.
    /// </summary>
    public interface IImageActivity
    {
    }
}
