namespace UiPath.Core.Activities.Design
{
    /// <summary>
    /// Designer of the context-aware anchor: the activities that find the anchor and the target.
    /// </summary>
    public partial class Anchor2Designer
    {
        public Anchor2Designer()
        {
            InitializeComponent();
        }
    }
}
