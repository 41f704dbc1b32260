using System.Windows.Controls;

namespace UiPath.UIAutomationNext.Activities.Design.Controls.Pills
{
    /// <summary>
    /// A row of pills, one for each of its items (the keys of a shortcut).
    /// </summary>
    internal class PillListControl : ItemsControl
    {
        public PillListControl()
        {
            ItemsPanel = new ItemsPanelTemplate(new System.Windows.FrameworkElementFactory(typeof(WrapPanel)));
        }
    }
}
