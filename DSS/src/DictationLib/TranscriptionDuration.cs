using System;
using System.Diagnostics;

namespace DSS
{
    /// <summary>
    /// Counts the time spent transcribing a dictation, in seconds, on top of the time already
    /// recorded for it. Only a transcription session counts; the clock stops at
    /// <see cref="Finish"/>.
    /// </summary>
    public class TranscriptionDuration
    {
        private readonly uint recorded;
        private readonly bool isTranscription;
        private readonly Stopwatch stopwatch = Stopwatch.StartNew();

        /// <param name="duration">Seconds already recorded for the dictation.</param>
        /// <param name="isTranscription">Whether this session is a transcription (other sessions do not count).</param>
        public TranscriptionDuration(uint duration, bool isTranscription)
        {
            recorded = duration;
            this.isTranscription = isTranscription;
        }

        /// <summary>Seconds recorded so far, this session included.</summary>
        public uint Duration
        {
            get { return isTranscription ? recorded + (uint)stopwatch.Elapsed.TotalSeconds : recorded; }
        }

        /// <summary>Stops the clock as the session ends with the given status.</summary>
        public void Finish(DictationStatus status)
        {
            stopwatch.Stop();
        }
    }
}
