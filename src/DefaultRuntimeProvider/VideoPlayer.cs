/*
 * Plays a video by opening a VideoPlayerWindow, which handles repetition itself and closes when
 * finished. Closing the window, whether by the user, by Stop or by its own completion, clears the
 * player and raises MediaEnded. As long as one window is open, Play does not open another.
 */
using System;
using Welbetor.IA.iPCS.Platform.View.Graphic.FunctionLink.DefaultRuntimeProvider.RuntimeInterface;
using System.Windows.Media.Animation;
using System.Windows;

namespace Welbetor.IA.iPCS.Platform.View.Graphic.FunctionLink.DefaultRuntimeProvider
{
    class VideoPlayer : IPlayMedia
    {
        #region Events

        public event EventHandler MediaEnded;

        #endregion

        #region IPlayMedia Members


        private string mediaFile = string.Empty;

        public void Play(string fileName, RepeatBehavior repeat)
        {
            // Recorded even when a window is already open, so MediaFile then reports this name
            // while the open window keeps showing its earlier video.
            this.mediaFile = fileName;

            // Allow only one instance.
            if (player == null)
            {
                player = new VideoPlayerWindow();
                player.Repeat = repeat;
                // RelativeOrAbsolute accepts both a relative path and an absolute path or file
                // URI.
                player.VideoFile = new Uri(mediaFile, UriKind.RelativeOrAbsolute);
                player.VideoTitle = mediaFile;

                player.Closed += new EventHandler(OnPlayerClosed);
                player.Show();
            }
        }

        #endregion
        
        private VideoPlayerWindow player;
        private void OnPlayerClosed(object sender, EventArgs e)
        {
            // Clearing the reference lets a later Play open a new window.
            player = null;
            OnMediaEnded(EventArgs.Empty);
        }

        protected virtual void OnMediaEnded(EventArgs e)
        {
            if (MediaEnded != null)
            {
                MediaEnded(this, e);
            }
        }

        public void Stop()
        {
            if (player != null)
                player.Close();
        }

        public string MediaFile
        {
            get { return mediaFile; }
        }
    }
}
