using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;

namespace Welbetor.IA.iPCS.Platform.View.Graphic.FunctionLink.DefaultRuntimeProvider
{
    /// <summary>
    /// Represents the class for the Video Player window.
    /// </summary>
    public partial class VideoPlayerWindow : Window
    {
        #region Fields

        /// <summary>
        /// Field holder for Dependency Property <see cref="VideoFile"/>.
        /// </summary>
        public static readonly DependencyProperty VideoFileProperty =
            DependencyProperty.Register("VideoFile", typeof(Uri), typeof(VideoPlayerWindow),
                new FrameworkPropertyMetadata());

        /// <summary>
        /// Field holder for Dependency Property <see cref="Repeat"/>.
        /// </summary>
        public static readonly DependencyProperty RepeatProperty =
            DependencyProperty.Register("Repeat", typeof(RepeatBehavior), typeof(VideoPlayerWindow),
                new FrameworkPropertyMetadata(new RepeatBehavior(1)));

        /// <summary>
        /// Field holder for Dependency Property <see cref="VideoTitle"/>.
        /// </summary>
        public static readonly DependencyProperty VideoTitleProperty =
            DependencyProperty.Register("VideoTitle", typeof(string), typeof(VideoPlayerWindow),
                new FrameworkPropertyMetadata(String.Empty));

        #endregion

        #region Constructor

        /// <summary>
        /// Creates an instance of <see cref="VideoPlayerWindow"/> class.
        /// </summary>
        public VideoPlayerWindow()
        {
            InitializeComponent();
        }
	
        #endregion

        #region Properties

        /// <summary>
        /// Gets or sets the URI of the media file in the form of relative (string) like "..\..\file.mpg"
        /// or absolute local path using file protocol scheme like "file://d:/data/files/file.mpg".
        /// </summary>
        public Uri VideoFile
        {
            get { return (Uri)GetValue(VideoFileProperty); }
            set { SetValue(VideoFileProperty, value); }
        }

        /// <summary>
        /// Gets or sets the <see cref="RepeatBehavior"/>.
        /// </summary>
        public RepeatBehavior Repeat
        {
            // Defaults to a single iteration when the property is not set.
            get { return (RepeatBehavior)GetValue(RepeatProperty); }
            set { SetValue(RepeatProperty, value); }
        }

        /// <summary>
        /// Gets or sets the Video File title.
        /// </summary>
        public string VideoTitle
        {
            get { return (string)GetValue(VideoTitleProperty); }
            set { SetValue(VideoTitleProperty, value); }
        }

        #endregion
        #region Event Handling

        /// <summary>
        /// Closing here ends the owning VideoPlayer session through its Closed handler.
        /// </summary>
        void OnPlayCompleted(object sender, EventArgs e)
        {
            this.Close();
        }

        /// <summary>
        /// Closes the window once a counted repeat has finished its last iteration. Example: with
        /// Count 2, the window closes when CurrentIteration is 2, progress is 1 and the clock is no
        /// longer Active.
        /// </summary>
        void OnCurrentStateInvalidated(object sender, EventArgs e)
        {
            // Forever has no count, so such a window closes only through Exit, Stop or the clock
            // completing.
            if (Repeat.HasCount && this.myMediaElement.Clock != null)
            {
                if (this.myMediaElement.Clock.CurrentIteration == Repeat.Count && this.myMediaElement.Clock.CurrentProgress == 1
                    && this.myMediaElement.Clock.CurrentState != ClockState.Active)
                {
                    this.Close();
                }
            }

        }

        void OnPlayClick(object sender, RoutedEventArgs e)
        {
            // isControllable must be true, or the Pause, Resume and Stop calls below cannot act on
            // this storyboard.
            this.mediaStoryboard.Begin(this.myMediaElement, true);
        }

        void OnPauseClick(object sender, RoutedEventArgs e)
        {
            this.mediaStoryboard.Pause(this.myMediaElement);
        }

        void OnResumeClick(object sender, RoutedEventArgs e)
        {
            this.mediaStoryboard.Resume(this.myMediaElement);
        }

        void OnStopClick(object sender, RoutedEventArgs e)
        {
            this.mediaStoryboard.Stop(this.myMediaElement);
        }

        /// <summary>
        /// Closing raises MediaEnded through VideoPlayer, so the next queued media starts.
        /// </summary>
        void OnExitClick(object sender, RoutedEventArgs e)
        {
            this.Close();
        }

        #endregion
    }
}
