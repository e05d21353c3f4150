using System;
using System.Collections.Concurrent;
using System.Threading;

namespace Startron
{
    /// <summary>
    /// Interface beeps, queued by the game and played on their own task so the game never waits
    /// on a beep
    /// </summary>
    class Beeper
    {
        public bool on;
        public bool running = true;

        // Notes waiting to be played, as frequency and duration in milliseconds
        private readonly ConcurrentQueue<(int, int)> notes = new ConcurrentQueue<(int, int)>();

        /// <summary>
        /// Queues a note, if beeps are on
        /// </summary>
        public void Beep(int frequency, int duration)
        {
            if (on)
            {
                notes.Enqueue((frequency, duration));
            }
        }

        /// <summary>
        /// Plays queued notes until running is cleared: a tone on Windows; elsewhere a note is
        /// only taken off the queue
        /// </summary>
        public void Update()
        {
            while (running)
            {
                if (notes.TryDequeue(out (int frequency, int duration) note))
                {
                    if (ProgramUtil.isWindows)
                    {
                        Console.Beep(note.frequency, note.duration);
                    }
                }
                else
                {
                    Thread.Sleep(5);
                }
            }
        }
    }
}
