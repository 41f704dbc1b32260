/*
 * Supplies the variables and the arguments available as placeholders, each as a sequence of
 * InternalPlaceholder.
 */
using System.Collections.Generic;
using UiPath.UIAutomationCore.UiExplorer;

namespace UiPath.Core.Activities.Design.Editors
{
    public interface IPlaceholderManager
    {
        IEnumerable<InternalPlaceholder> GetVariables();
        IEnumerable<InternalPlaceholder> GetArguments();
    }
}
