using System;
using System.Linq;
using UiPath.Studio.Api.Controls.Base;

namespace UiPath.Studio.Api.Controls
{    
    /// <summary>
    /// Description for a text box control to use in an activity designer where a number is edited
    /// </summary>
    public class NumericBoxDescription<T>: EditorDescriptionBase<T> where T : struct, IComparable, IFormattable, IConvertible, IComparable<T>, IEquatable<T>
    {
        /// <summary>
        /// Gets or sets the biggest number allowed for a numeric value
        /// </summary>
        public T? MaxValue { get; set; }

        /// <summary>
        /// Gets or sets the number that needs to be added up to get from one valid value to the next one.
        /// For example if the variable adding 1 is 1, 2 ect.
        /// if we add 0,1 the values are 1, 1,1, 1.2, 1.3
        /// </summary>
        public T? StepSize { get; set; }

        /// <summary>
        /// Gets or sets the smallest number allowed for a numeric value
        /// </summary>
        public T? MinValue { get; set; }

    }
}
