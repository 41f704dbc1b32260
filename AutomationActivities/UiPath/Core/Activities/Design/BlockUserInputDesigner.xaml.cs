namespace UiPath.Core.Activities.Design
{
    /// <summary>
    /// Designer of the block user input scope: the activities it runs.
    /// </summary>
    public partial class BlockUserInputDesigner
    {
        public BlockUserInputDesigner()
        {
            InitializeComponent();
        }
    }
}
