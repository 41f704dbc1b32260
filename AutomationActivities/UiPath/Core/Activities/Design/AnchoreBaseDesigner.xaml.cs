namespace UiPath.Core.Activities.Design
{
    /// <summary>
    /// Designer of the anchor base: the activity that finds the anchor and the one that acts next to it.
    /// </summary>
    public partial class AnchoreBaseDesigner
    {
        public AnchoreBaseDesigner()
        {
            InitializeComponent();
        }
    }
}
