/*
 * Hosts an application step in the recorder and gives it a delete that can be undone. Delete hides
 * the child list and the delete button, shows the cancel button and starts a background
 * storyboard; the step is deleted only when that storyboard completes. Cancel restores the
 * buttons, detaches the completion handler and rewinds the storyboard, so nothing is deleted.
 */
using System;
using System.Threading;
using System.Windows;
using System.Windows.Controls;

namespace UiPath.UIAutomationNext.Activities.Design.Recorder.Steps.Controls
{
    /// <summary>
    /// Interaction logic for ApplicationStepControl.xaml
    /// </summary>
    internal partial class ApplicationStepControl : UserControl
    {
        private const string _storyboardKey = "BackgroundStoryboard";

        internal ApplicationStepControl(IRecorderStep step)
        {
            DataContext = step ?? throw new ArgumentNullException(nameof(step));
            InitializeComponent();

            // After unload the DataContext is null, so a storyboard that completes later finds no
            // step and deletes nothing.
            Unloaded += (sender, args) => DataContext = null;
        }

        private void DeleteButtonClick(object sender, RoutedEventArgs e)
        {
            ChildrenList.Visibility = Visibility.Hidden;
            DeleteButton.Visibility = Visibility.Hidden;
            CancelDeleteButton.Visibility = Visibility.Visible;

            var storyboard = CancelDeleteButton.FindResource(_storyboardKey) as System.Windows.Media.Animation.Storyboard;
            // Hooked on each delete click and removed on cancel, so at most one pending delete is
            // attached while the cancel button is showing.
            storyboard.Completed += BackgroundStoryboardCompleted;
            storyboard.Begin();
        }

        private void CancelDeleteButtonClick(object sender, RoutedEventArgs e)
        {
            ChildrenList.Visibility = Visibility.Visible;
            DeleteButton.Visibility = Visibility.Visible;
            CancelDeleteButton.Visibility = Visibility.Hidden;

            var storyboard = CancelDeleteButton.FindResource(_storyboardKey) as System.Windows.Media.Animation.Storyboard;
            storyboard.Completed -= BackgroundStoryboardCompleted;
            // Seeking to zero before stopping puts the animation back at its start, ready for the
            // next delete.
            storyboard.Seek(TimeSpan.Zero);
            storyboard.Stop();
        }

        private void BackgroundStoryboardCompleted(object sender, EventArgs e)
        {
            (DataContext as IRecorderStep)?.DeleteAsync(CancellationToken.None);
        }
    }
}
