/*
 * Describes one wizard entry: display name, icon, tooltip, keyboard shortcut and the WizardBase to
 * run, with child definitions forming a tree through the getter-only ChildrenDefinitions list,
 * which callers fill in place. Further flags and identifiers adjust editor support, visibility and
 * document needs.
 */
using System.Collections.Generic;
using System.Windows.Input;

using UiPath.Api.Attributes;

namespace UiPath.Studio.Activities.Api.Wizards
{
    public class WizardDefinition
    {
        [FeatureRequirement(Constants.WizardsV2)]
        public bool MinimizeBeforeRun { get; set; } = true;

        [FeatureRequirement(Constants.WizardsV3)]
        public string RequiredStudioFeature { get; set; } = string.Empty;

        public string DisplayName { get; set; }

        public string IconUri { get; set; }

        public string Tooltip { get; set; }

        public KeyGesture Shortcut { get; set; }

        public WizardBase Wizard { get; set; }

        /// <summary>
        /// Created empty and never swapped, so nested wizards are added to this same list.
        /// </summary>
        public List<WizardDefinition> ChildrenDefinitions { get; } = new List<WizardDefinition>();

        [FeatureRequirement(Constants.WizardsV6)]
        public bool SupportsCodeEditor { get; set; }

        [FeatureRequirement(Constants.FeatureServiceV1)]
        public string Feature { get; set; }

        [FeatureRequirement(Constants.WizardsV8)]
        public bool DoesNotRequireActiveDocument { get; set; }

        [FeatureRequirement(Constants.WizardsV7)]
        public bool IsInvisible { get; set; }

        [FeatureRequirement(Constants.WizardsV7)]
        public string UniqueId { get; set; }
    }
}
