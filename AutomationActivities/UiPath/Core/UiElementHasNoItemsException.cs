using System;

namespace UiPath.Core
{
    /// <summary>
    /// Thrown when the items of an element are asked for and the element is no list, combo box or
    /// other element that has items.
    /// </summary>
    public class UiElementHasNoItemsException : Exception
    {
        public UiElementHasNoItemsException()
        {
        }

        public UiElementHasNoItemsException(string message)
            : base(message)
        {
        }

        public UiElementHasNoItemsException(string message, Exception innerException)
            : base(message, innerException)
        {
        }
    }
}
