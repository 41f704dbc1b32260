using System.Collections.Generic;

namespace UiPath.Studio.Api.Controls.Base
{
    /// <summary>
    /// Common definitions for a container of other controls used in an activity designer
    /// </summary>
    public class ControlsContainerDescription : ControlDescriptionBase
    {
        /// <summary>
        /// Gets a list of controls that may be contained by this container
        /// </summary>
        public IList<ControlDescriptionBase> Controls { get; } = new List<ControlDescriptionBase>();
    }
}
