using System;
using System.Activities;
using System.Activities.Presentation.Metadata;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Reflection;
using UiPath.Shared.Contracts;
using UiPath.Studio.Activities.Api;

namespace UiPath.UIAutomationNext.Activities.Design
{
    /// <summary>
    /// The design registration's base: what the design host tells when the package starts (the
    /// studio profile, whether it groups activities by the StudioX categories, whether the project
    /// is portable), the host contracts, and the attributes it gives the activities of its assemblies.
    /// </summary>
    public abstract class DesignerMetadataCore
    {
        private const string StudioProfileFeature = "StudioDesignSettingsV4";

        /// <summary>
        /// A portable project runs the design package in a .NET (not .NET Framework) host.
        /// </summary>
        protected internal static bool IsPortableProject { get; } = Environment.Version.Major >= 5;

        /// <summary>
        /// Gives the host contract of a feature; set when the host initializes the package.
        /// </summary>
        internal static Func<string, DesignerContract> ContractRetriever { get; set; }

        /// <summary>
        /// The studio profile the host runs in, such as "Business"; null until the host tells it.
        /// </summary>
        protected static string Profile { get; private set; }

        protected static bool UseStudioXCategories { get; private set; }

        /// <summary>
        /// Registers the Windows platform and reads what the host tells of itself before the
        /// attributes are registered.
        /// </summary>
        protected virtual void OnInitialize(IWorkflowDesignApi api)
        {
            // The activity view models of the Studio host take their services from the Windows
            // platform initializer.
            PlatformInitializer.RegisterPlatformInitializer(new PlatformWindows.WindowsPlatformInitializerFactory());

            if (api == null)
                return;

            if (api.HasFeature(StudioProfileFeature))
                Profile = api.StudioDesignSettings?.Profile;

            UseStudioXCategories = api.HasFeature(DesignFeatureKeys.StudioXActivityCategoriesV2);
        }

        /// <summary>
        /// The assemblies whose activities the registration covers.
        /// </summary>
        protected virtual IEnumerable<Assembly> GetAssemblies()
        {
            yield return typeof(DesignerMetadataCore).Assembly;
        }

        /// <summary>
        /// Hides the obsolete activities of the covered assemblies, which stay only so that old
        /// workflows still load.
        /// </summary>
        protected void HideTypes(AttributeTableBuilder builder)
        {
            var obsolete = GetAssemblies().Distinct()
                .SelectMany(a => a.GetTypes())
                .Where(t => typeof(Activity).IsAssignableFrom(t) && t.IsDefined(typeof(ObsoleteAttribute), false));

            foreach (var type in obsolete)
                builder.AddCustomAttributes(type, new BrowsableAttribute(false));
        }
    }
}
