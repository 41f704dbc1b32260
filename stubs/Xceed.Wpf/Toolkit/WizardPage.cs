// Stand-in for Xceed.Wpf.Toolkit.WizardPage of a third-party WPF toolkit: one page of a wizard,
// with the pages before and after it and whether its Back and Next buttons may be used.
using System.Windows.Controls;

namespace Xceed.Wpf.Toolkit;

public class WizardPage : ContentControl
{
    public WizardPage NextPage { get; set; }

    public WizardPage PreviousPage { get; set; }

    public bool CanSelectNextPage { get; set; } = true;

    public bool CanSelectPreviousPage { get; set; } = true;

    public WizardPageButtonVisibility BackButtonVisibility { get; set; } = WizardPageButtonVisibility.Inherit;
}
