namespace UiPath.Core.Activities.Design
{
    /// <summary>
    /// Designer of the classic image activities: the target they look in and the image they look for.
    /// </summary>
    public partial class BaseImageDesigner
    {
        public BaseImageDesigner()
        {
            InitializeComponent();
        }
    }
}
