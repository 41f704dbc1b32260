/*
 * Lists the extensions, each tagged with a documentation link key, an install command paired with
 * a category, and in most cases a localized display name key.
 */
using UiPath.UIAutomationNext.Attributes;

namespace UiPath.UIAutomationNext.Enums
{
    /// <summary>
    /// Groups the install commands: Java stands alone, the browsers share Browser, and the remote
    /// clients share Remote.
    /// </summary>
    enum ExtensionCategory
    {
        Java,
        Browser,
        Remote
    }

    /// <summary>
    /// One command can serve more than one extension type.
    /// </summary>
    enum ExtensionInstallCommand
    {
        Chrome,
        Firefox,
        Edge,
        Java,
        Silverlight,
        CitrixClient,
        RdpClient,
        VMwareClient
    }

    /// <summary>
    /// Member order sets the implicit integer values, so inserting a member mid-list shifts every
    /// later value.
    /// </summary>
    public enum ExtensionType
    {
        /// <summary>
        /// Has no attributes, so a lookup of its link, install command or display name finds none.
        /// </summary>
        None,

        /// <summary>
        /// Unlike the browser and remote entries, it has no display name attribute.
        /// </summary>
        [DocumentationLink("extension-for-java")]
        [ExtensionInstall(ExtensionInstallCommand.Java, ExtensionCategory.Java)]
        JavaBridge,

        [DocumentationLink("extension-for-chrome")]
        [ExtensionInstall(ExtensionInstallCommand.Chrome, ExtensionCategory.Browser)]
        [LocalizedDisplayName("Chrome")]
        Chrome,

        [DocumentationLink("extension-for-firefox")]
        [ExtensionInstall(ExtensionInstallCommand.Firefox, ExtensionCategory.Browser)]
        [LocalizedDisplayName("Firefox")]
        Firefox,

        [DocumentationLink("extension-for-edge")]
        [ExtensionInstall(ExtensionInstallCommand.Edge, ExtensionCategory.Browser)]
        [LocalizedDisplayName("Edge")]
        Edge,

        /// <summary>
        /// Installs through the same Edge command as Edge and differs only in its link and display
        /// name key.
        /// </summary>
        [DocumentationLink("extension-for-edge-chromium")]
        [ExtensionInstall(ExtensionInstallCommand.Edge, ExtensionCategory.Browser)]
        [LocalizedDisplayName("EdgeChromium")]
        EdgeChromium,

        [DocumentationLink("extension-for-citrix")]
        [ExtensionInstall(ExtensionInstallCommand.CitrixClient, ExtensionCategory.Remote)]
        [LocalizedDisplayName("Citrix")]
        Citrix,

        [DocumentationLink("extension-for-windows-remote-desktop")]
        [ExtensionInstall(ExtensionInstallCommand.RdpClient, ExtensionCategory.Remote)]
        [LocalizedDisplayName("WindowsRemoteDesktop")]
        WindowsRdp,

        [DocumentationLink("extension-for-vmware-horizon")]
        [ExtensionInstall(ExtensionInstallCommand.VMwareClient, ExtensionCategory.Remote)]
        [LocalizedDisplayName("VMwareHorizon")]
        VMwareHorizon
    }
}
