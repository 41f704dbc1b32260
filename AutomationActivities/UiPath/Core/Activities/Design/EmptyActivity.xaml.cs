namespace UiPath.Core.Activities.Design
{
    /// <summary>
    /// Designer of the activities that have nothing to set on the canvas.
    /// </summary>
    public partial class EmptyActivity
    {
        public EmptyActivity()
        {
            InitializeComponent();
        }
    }
}
