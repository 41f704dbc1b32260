using System;
using UiPath.Core.Activities.Properties;

namespace UiPath.Core.Activities.SAP
{
    /// <summary>
    /// The node of a SAP ALV tree that the user picked could not be turned into a path; the
    /// failure of the driver is kept inside.
    /// </summary>
    public class ExpandALVTreeException : Exception
    {
        public ExpandALVTreeException(Exception innerException) : base(UiPath_Core_Activities.ExpandALVTreeError, innerException)
        {
        }
    }
}
