/*
 * Handles "executeMultimedia" requests. Stop requests act at once on the current player, while
 * play and repeat requests are queued and played one after another on the WPF application
 * dispatcher. Each request is parsed from ';'-separated key=value pairs into a file name, an
 * action and a repeat behaviour. The file's registry perceived type then chooses an AudioPlayer or
 * a VideoPlayer. The queue is guarded by synclock because Execute can be called from any thread.
 * When a player raises MediaEnded, or when a dequeued request starts nothing, OnCurrentMediaEnded
 * dispatches the next entry.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Windows;
using System.Windows.Media.Animation;
using System.Windows.Threading;
using Microsoft.Win32;
using Welbetor.IA.iPCS.Platform.View.Graphic.FunctionLink.DefaultRuntimeProvider.RuntimeInterface;

namespace Welbetor.IA.iPCS.Platform.View.Graphic.FunctionLink.DefaultRuntimeProvider.executes
{
    internal class ExecutePlayMedia : IExecuteFunction
    {
        /// <summary>
        /// Compared case-insensitively with the registry PerceivedType value read under the file
        /// extension's key.
        /// </summary>
        private const string Audio = "audio";
        private const string Video = "video";
        private const string PerceivedTypeKey = "PerceivedType";

        private delegate void PlayMediaDelegate();

        /// <summary>
        /// Null while nothing plays; Execute only dispatches PlayMedia when it is null.
        /// </summary>
        private IPlayMedia currentPlayer;

        /// <summary>
        /// Holds whole parameter strings; PlayMedia removes the head, so an entry stays counted
        /// while its dispatch is pending.
        /// </summary>
        private Queue<string> mediaQueue = new Queue<string>();
        private Object synclock = new Object();
        #region IExecuteFunction Members

        public void Execute(string parameter)
        {
            //Parameter syntax
            //type=executeMultimedia;executeType=Stop;fileName={GraphicDirName}\sound\mmnormal.wav

            string fileName = string.Empty;
            MediaAction executeType;
            RepeatBehavior executeNo;

            GetMediaParameters(parameter, out fileName, out executeType, out executeNo);


            // Stop bypasses the queue and runs on the caller's thread; it leaves queued entries in
            // place.
            if (executeType == MediaAction.Stop)
            {
                // Execute stop
                Execute(fileName, executeType, executeNo);
            }
            else
            {
                lock (synclock)
                {
                    mediaQueue.Enqueue(parameter);

                    // Execute this code [only] when no current player is playing and
                    // mediaQueue.Count is 1. Otherwise, do nothing.
                    if (currentPlayer == null && mediaQueue.Count == 1 && Application.Current != null && Application.Current.Dispatcher != null)
                    {
                        Application.Current.Dispatcher.BeginInvoke(DispatcherPriority.Normal, new PlayMediaDelegate(PlayMedia));
                    }
                }
            }
        }

        #endregion

        private void PlayMedia()
        {
            string parameter = string.Empty;

            // Dequeue 
            lock (synclock)
            {
                // Runs on the dispatcher thread; the lock only covers the queue, not
                // currentPlayer.
                parameter = mediaQueue.Dequeue();
            }

            if (!String.IsNullOrEmpty(parameter))
            {

                string executionFile;
                MediaAction action;
                RepeatBehavior executeNo;

                GetMediaParameters(parameter, out executionFile, out action, out executeNo);

                // Entries with no file name or an unrecognized executeType are dropped here.
                if (!string.IsNullOrEmpty(executionFile) && action != MediaAction.Unknown)
                {
                    Execute(executionFile, action, executeNo);
                }
            }

            // No player started, so no end event will dispatch the rest of the queue.
            if (currentPlayer == null)
            {
                OnCurrentMediaEnded(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// Keys are trimmed and case-sensitive, and a repeated key keeps its last value. fileName
        /// has environment variables such as %TEMP% expanded. For example,
        /// "executeType=Play;fileName=a.wav;executeNo=5" gives Play with a count clamped to 3.
        /// Repeat gives Forever, and Stop or Unknown gives one play.
        /// </summary>
        private void GetMediaParameters(string parameter, out string fileName, out MediaAction mediaAction, out RepeatBehavior executeNo)
        {
            fileName = string.Empty;
            mediaAction = MediaAction.Unknown;
            string executeNoString = string.Empty;

            string[] parms = parameter.Split(';');
            foreach (string param in parms)
            {
                string[] keyValue = param.Split('=');
                if (keyValue.Length > 1)
                {
                    string key = keyValue[0].Trim();
                    string value = param.Substring(keyValue[0].Length + 1).Trim();
                    switch (key)
                    {
                        case "executeType":
                            mediaAction = GetMediaAction(value);
                            break;

                        case "fileName":
                            fileName = Environment.ExpandEnvironmentVariables(value);
                            break;

                        case "executeNo":
                            executeNoString = value;
                            break;

                        default:
                            break;
                    }
                }
            }
            switch (mediaAction)
            {
                case MediaAction.Play:
                    executeNo = GetExecuteNo(executeNoString);
                    break;

                case MediaAction.Repeat:
                    executeNo = RepeatBehavior.Forever;
                    break;

                default:
                    executeNo = new RepeatBehavior(1);
                    break;
            }

        }

        private MediaAction GetMediaAction(string mediaAction)
        {
            MediaAction action = MediaAction.Unknown;

            // Lower-casing makes the action value case-insensitive, though the keys are not.
            switch (mediaAction.ToLower())
            {
                case "play":
                    action = MediaAction.Play;
                    break;

                case "repeat":
                    action = MediaAction.Repeat;
                    break;

                case "stop":
                    action = MediaAction.Stop;
                    break;

                default:
                    action = MediaAction.Unknown;
                    break;
            }

            return action;
        }

        private RepeatBehavior GetExecuteNo(string executeNo)
        {
            double value;

            // A missing or unparseable count becomes 1; the clamps below turn "0" into 1 and "7"
            // into 3.
            if (!double.TryParse(executeNo, out value))
            {
                value = 1;
            }

            // Only support maximum of 3 iteration count.
            if (value > 3) value = 3;
            if (value < 1) value = 1;

            return new RepeatBehavior(value);
        }


        /// <summary>
        /// A Stop only acts when fileName equals the current player's MediaFile, ignoring case; a
        /// Stop for another file does nothing. Any other action replaces currentPlayer with a new
        /// player for the file. Subscribing before Play routes the end of playback back to
        /// OnCurrentMediaEnded.
        /// </summary>
        private void Execute(string fileName, MediaAction executeType, RepeatBehavior executeNo)
        {
            if (!String.IsNullOrEmpty(fileName))
            {
                if (executeType == MediaAction.Stop)
                {
                    if (currentPlayer != null)
                    {
                        if (fileName.Equals(currentPlayer.MediaFile, StringComparison.CurrentCultureIgnoreCase))
                        {
                            currentPlayer.Stop();
                        }
                    }
                }
                else
                {
                    currentPlayer = GetMediaPlayer(fileName);

                    if (currentPlayer != null)
                    {
                        currentPlayer.MediaEnded += OnCurrentMediaEnded;
                        currentPlayer.Play(fileName, executeNo);
                    }
                }
            }

        }


        private void OnCurrentMediaEnded(object sender, EventArgs e)
        {
            // Cleared before the queue check so a PlayMedia dispatched from here can start a new
            // player.
            currentPlayer = null;
            lock (synclock)
            {
                // Play next video if queue is not empty.
                if (mediaQueue.Count > 0 && Application.Current != null && Application.Current.Dispatcher != null)
                {
                    Application.Current.Dispatcher.BeginInvoke(DispatcherPriority.Normal, new PlayMediaDelegate(PlayMedia));
                }
            }
        }

        /// <summary>
        /// An unknown perceived type gives null, and PlayMedia then moves on to the next queued
        /// entry.
        /// </summary>
        private IPlayMedia GetMediaPlayer(string fileName)
        {
            IPlayMedia player = null;
            PerceivedType perceivedType = GetPerceivedType(fileName);

            switch (perceivedType)
            {
                case PerceivedType.Audio:
                    player = new AudioPlayer();
                    break;

                case PerceivedType.Video:
                    player = new VideoPlayer();
                    break;

                default:
                    player = null;
                    break;
            }

            return player;
        }

        /// <summary>
        /// Returns Unknown unless the file exists and its extension key, for example ".wav" under
        /// HKEY_CLASSES_ROOT, has a PerceivedType string of "audio" or "video". Any exception, such
        /// as an invalid path or a non-string registry value, also gives Unknown.
        /// </summary>
        private PerceivedType GetPerceivedType(string mediaFile)
        {
            PerceivedType type = PerceivedType.Unknown;

            try
            {
                FileInfo fileInfo = new FileInfo(mediaFile);
                if (fileInfo.Exists)
                {
                    try
                    {
                        RegistryKey fileKey = Registry.ClassesRoot.OpenSubKey(fileInfo.Extension);
                        if (fileKey != null)
                        {
                            string typeString = (string)fileKey.GetValue(PerceivedTypeKey);
                            fileKey.Close();
                            if (!String.IsNullOrEmpty(typeString))
                            {
                                if (typeString.Equals(Video, StringComparison.OrdinalIgnoreCase))
                                {
                                    type = PerceivedType.Video;
                                }
                                else if (typeString.Equals(Audio, StringComparison.OrdinalIgnoreCase))
                                {
                                    type = PerceivedType.Audio;
                                }
                                else
                                {
                                    type = PerceivedType.Unknown;
                                }
                            }
                        }
                    }
                    catch (Exception)
                    {
                        // do nothing. The perceived type will be unknown.
                    }
                }
            }
            catch (Exception)
            {
                // do nothing
            }

            return type;
        }
    }

    /// <summary>
    /// Result of the registry lookup in GetPerceivedType; Unknown means no player is created.
    /// </summary>
    internal enum PerceivedType : sbyte
    {
        Audio,
        Video,
        Unknown
    }

    /// <summary>
    /// Parsed executeType; Unknown marks a request that PlayMedia drops.
    /// </summary>
    internal enum MediaAction : sbyte
    {
        Play,
        Repeat,
        Stop,
        Unknown
    }
}
