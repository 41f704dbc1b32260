// Stand-in for Xceed.Wpf.Toolkit.WizardPageButtonVisibility of a third-party WPF toolkit.
namespace Xceed.Wpf.Toolkit;

public enum WizardPageButtonVisibility
{
    Inherit,
    Collapsed,
    Hidden,
    Visible
}
