/*
 * Plays an audio file with a WPF MediaPlayer and handles repetition itself. Each time playback
 * ends, it creates a new MediaPlayer and reopens the file. A counted RepeatBehavior plays the file
 * Count times, and Forever loops until Stop. MediaEnded fires only when repetition is finished or
 * Stop is called.
 */
using System;
using System.Windows.Media;
using System.Windows.Media.Animation;
using Welbetor.IA.iPCS.Platform.View.Graphic.FunctionLink.DefaultRuntimeProvider.RuntimeInterface;


namespace Welbetor.IA.iPCS.Platform.View.Graphic.FunctionLink.DefaultRuntimeProvider
{
    class AudioPlayer : IPlayMedia
    {
        #region Events

        public event EventHandler MediaEnded;

        #endregion

        #region IPlayMedia Members


        private string mediaFile = string.Empty;
        /// <summary>
        /// Overwritten by every public Play call; the default only matters before the first call.
        /// </summary>
        private RepeatBehavior repeat = RepeatBehavior.Forever;
        public void Play(string fileName, RepeatBehavior repeat)
        {
            this.mediaFile = fileName;
            this.repeat = repeat;

            if (repeat.HasCount)
            {
                // Counts iterations starting at 1 for the iteration about to play; it is not reset
                // for non-counted behaviours because they never read it.
                count = 1;
            }

            Play(mediaFile);

        }

        #endregion

        private MediaPlayer player;

        private int count;
        private void Play(string fileName)
        {

            player = new MediaPlayer();
            player.MediaEnded += new EventHandler(OnMediaFileEnded);

            // new Uri(string) needs an absolute path; a relative file name makes the constructor
            // throw.
            player.Open(new Uri(fileName));

            player.Play();
        }


        private void OnMediaFileEnded(object sender, EventArgs e)
        {
            player = null;

            if (repeat.HasCount)
            {
                // Play again if iteration has not yet reached the set number of iteration.
                if (count++ != this.repeat.Count)
                {
                    Play(mediaFile);
                    return;
                }
            }
            else
            {
                // Continue play media file if the number of iteration is set to Forever.
                if (repeat == RepeatBehavior.Forever)
                {
                    Play(mediaFile);
                    return;
                }
            }

            // No repetition available, then raise event that media play ended.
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
            // Raising MediaEnded here lets the owner treat a stop like a natural end and move on
            // to its queue.
            player.Stop();
            player = null;
            OnMediaEnded(EventArgs.Empty);
        }

        public string MediaFile
        {
            get { return mediaFile; }
        }
    }
}
