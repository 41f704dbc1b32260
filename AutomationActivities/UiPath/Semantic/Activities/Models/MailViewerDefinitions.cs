/*
 * Supplies the built-in mail client definitions used to find a reading pane. GetDefaults builds
 * five entries: three web Outlook hosts, whose App is the domain plus the mail path (e.g.
 * outlook.office365.com/mail/), share one web selector and the options settings path, while the
 * two desktop executables use UI Automation selectors and have no settings path. No default sets
 * Version.
 */
namespace UiPath.Semantic.Activities.Models;

class MailViewerDefinitions
{
    /// <summary>
    /// Matches a web element whose id contains ReadingPaneContainer; shared by all three web
    /// entries.
    /// </summary>
    private const string OulookMailWebReadingPanelSelector = "<webctrl id='*ReadingPaneContainer*' />";
    /// <summary>
    /// Desktop selectors match by UIA name; this one serves outlook.exe, the next one olk.exe.
    /// </summary>
    private const string OulookMailReadingPanelSelector = "<uia name='Form Regions' />";
    private const string NewOulookMailReadingPanelSelector = "<uia name='Reading Pane' />";

    private const string OutlookLiveDomain = "outlook.live.com";
    private const string OutlookOfficeDomain = "outlook.office.com";   

    private const string Outlook365Domain = "outlook.office365.com";

    /// <summary>
    /// The mail path is appended to each web domain to form App, while the settings path is stored
    /// on its own.
    /// </summary>
    private const string OutlookMailPath = "/mail/";
    private const string OutlookMailSettingsPath = "/mail/options/";

    private static MailViewerDefinition[] GetDefaults()
    {
        return new MailViewerDefinition[]
        {
            new()
            {
                Name = "Outlook Office 365",
                App = $"{Outlook365Domain}{OutlookMailPath}",
                MailSettingsPath = OutlookMailSettingsPath,
                ReadingPaneSelectors = new MailViewerReadingPaneSelector[]
                {
                    new ()
                    {
                        Selector= OulookMailWebReadingPanelSelector
                    }
                }
            },
            new()
            {
                Name = "Outlook Office",
                App = $"{OutlookOfficeDomain}{OutlookMailPath}",
                MailSettingsPath = OutlookMailSettingsPath,
                ReadingPaneSelectors = new MailViewerReadingPaneSelector[]
                {
                    new ()
                    {
                        Selector = OulookMailWebReadingPanelSelector
                    }
                }
            },
            new()
            {
                Name = "Outlook Live",
                App = $"{OutlookLiveDomain}{OutlookMailPath}",
                MailSettingsPath = OutlookMailSettingsPath,
                ReadingPaneSelectors = new MailViewerReadingPaneSelector[]
                {
                    new ()
                    {
                        Selector = OulookMailWebReadingPanelSelector
                    }
                }
            },

            new()
            {
                Name = "Outlook",
                App = "outlook.exe",
                ReadingPaneSelectors = new MailViewerReadingPaneSelector[]
                {
                    new ()
                    {
                        // Desktop entries set EnsureVisibility, while the web entries leave it
                        // false.
                        Selector = OulookMailReadingPanelSelector,
                        EnsureVisibility = true
                    }
                }
            },

            new()
            {
                Name = "New Outlook",
                App = "olk.exe",
                ReadingPaneSelectors = new MailViewerReadingPaneSelector[]
                {
                    new ()
                    {
                        Selector = NewOulookMailReadingPanelSelector,
                        EnsureVisibility = true
                    }
                }
            }
        };
    }

    /// <summary>
    /// Each instance gets a new array from GetDefaults, and an object initializer can replace it
    /// with other definitions.
    /// </summary>
    public MailViewerDefinition[] Definitions { get; init; } = GetDefaults();
}
