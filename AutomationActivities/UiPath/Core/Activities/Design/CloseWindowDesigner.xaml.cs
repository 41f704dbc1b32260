namespace UiPath.Core.Activities.Design
{
    /// <summary>
    /// Designer of the close window activity: the window it closes.
    /// </summary>
    public partial class CloseWindowDesigner
    {
        public CloseWindowDesigner()
        {
            InitializeComponent();
        }
    }
}
