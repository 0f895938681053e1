/*
 * Contract shared by the audio and video players: play a file with a repeat rule, stop it, and
 * signal through MediaEnded when playback is over.
 */
using System;
using System.Windows.Media.Animation;

namespace Welbetor.IA.iPCS.Platform.View.Graphic.FunctionLink.DefaultRuntimeProvider.RuntimeInterface
{
    interface IPlayMedia
    {
        void Play(string fileName, RepeatBehavior repeat);
        void Stop();

        #region Events

        event EventHandler MediaEnded;

        #endregion

        #region Properties

        string MediaFile
        {
            get;
        }

        #endregion
    }
}
