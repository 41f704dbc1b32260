/*
 * Holds wizard definitions in a list created empty; the getter-only list is filled in place.
 */
using System.Collections.Generic;

namespace UiPath.Studio.Activities.Api.Wizards
{
    public class WizardCollection
    {
        public List<WizardDefinition> WizardDefinitions { get; } = new List<WizardDefinition>();
    }
}
