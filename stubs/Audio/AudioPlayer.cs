// Stand-in for the player's sound output and its DSS/DS2 decoder. No sound is made: it keeps
// the playback clock of an opened dictation file (position, length, playing or stopped) the way
// the output device would, advancing in real time at the playback speed and stopping at the end.
using System;
using System.Diagnostics;
using System.IO;

namespace Audio
{
    public class AudioPlayer : IDisposable
    {
        private readonly Stopwatch clock = new Stopwatch();
        private int startPosition;

        /// <summary>Raised when playing reaches the end of the file.</summary>
        public event EventHandler PlaybackEnded;

        /// <summary>The opened file, or null.</summary>
        public string FilePath { get; private set; }

        /// <summary>Length of the opened file in milliseconds.</summary>
        public int Length { get; private set; }

        /// <summary>Playback speed in percent of normal.</summary>
        public int Speed { get; set; } = 100;

        public bool IsPlaying { get; private set; }

        /// <summary>
        /// Opens a dictation file for playing from its start.
        /// </summary>
        /// <param name="path">the file</param>
        /// <param name="length">its recording length in milliseconds</param>
        /// <returns>false when the file does not exist</returns>
        public bool Open(string path, int length)
        {
            Stop();
            if (string.IsNullOrEmpty(path) || !File.Exists(path))
            {
                FilePath = null;
                Length = 0;
                return false;
            }
            FilePath = path;
            Length = Math.Max(0, length);
            startPosition = 0;
            return true;
        }

        /// <summary>
        /// Current position in milliseconds. Reading it while playing notices the end of the file.
        /// </summary>
        public int Position
        {
            get
            {
                if (!IsPlaying)
                {
                    return startPosition;
                }
                long position = startPosition + clock.ElapsedMilliseconds * Speed / 100;
                if (position >= Length)
                {
                    Stop();
                    startPosition = Length;
                    PlaybackEnded?.Invoke(this, EventArgs.Empty);
                    return Length;
                }
                return (int)position;
            }
            set
            {
                startPosition = Math.Max(0, Math.Min(Length, value));
                if (IsPlaying)
                {
                    clock.Restart();
                }
            }
        }

        /// <summary>Starts playing from the current position; at the end, from the start.</summary>
        public void Play()
        {
            if (FilePath == null || IsPlaying)
            {
                return;
            }
            if (startPosition >= Length)
            {
                startPosition = 0;
            }
            IsPlaying = true;
            clock.Restart();
        }

        /// <summary>Stops playing and keeps the position.</summary>
        public void Stop()
        {
            if (!IsPlaying)
            {
                return;
            }
            startPosition = Math.Min(Length, startPosition + (int)(clock.ElapsedMilliseconds * Speed / 100));
            clock.Stop();
            IsPlaying = false;
        }

        public void Dispose()
        {
            Stop();
            FilePath = null;
        }
    }
}
