/*
 * Declares a source of named design-time values read from a workflow model item.
 */
using System.Collections.Generic;

namespace UiPath.Shared.Activities.Design.Business
{
    internal interface IDesignTimeUiAutomationProvider
    {
        Dictionary<string, object> GetInfo(System.Activities.Presentation.Model.ModelItem modelItem);
    }
}
