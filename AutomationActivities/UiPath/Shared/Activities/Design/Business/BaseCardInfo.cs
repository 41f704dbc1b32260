namespace UiPath.Shared.Activities.Design.Business
{
    /// <summary>
    /// What a designer card tells about the item of type T that it shows.
    /// </summary>
    internal abstract class BaseCardInfo<T>
    {
        /// <summary>
        /// The name offered for a variable that holds the item; null offers none.
        /// </summary>
        public abstract string DefaultVariableName { get; }
    }
}
