// Stand-in for Xceed.Wpf.Toolkit.WizardPage of a third-party WPF toolkit: one page of a wizard.
using System.Windows.Controls;

namespace Xceed.Wpf.Toolkit;

public class WizardPage : ContentControl
{
}
