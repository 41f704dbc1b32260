using System;

namespace UiPath.Semantic.Activities.Exceptions
{
    /// <summary>
    /// The signed-in account may read the spreadsheet but not change it.
    /// </summary>
    [Serializable]
    public class GoogleSheetsForbiddenException : SemaException
    {
        public GoogleSheetsForbiddenException(string message)
            : base(message) { }
    }
}
