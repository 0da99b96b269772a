// Stand-in for Silverlight's frame clock, System.Windows.Threading and System.Windows.Media.Animation.
// The host advances the clock a frame at a time, 60 frames a second; storyboards, timers and work
// queued for the UI thread run on those frames, on the host's thread.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Threading;

namespace System.Windows.Threading
{
    public static class FrameClock
    {
        public static readonly TimeSpan FrameLength = TimeSpan.FromSeconds(1.0 / 60);

        private static ConcurrentQueue<Action> queue = new ConcurrentQueue<Action>();
        private static int pendingOperations;
        internal static List<Media.Animation.Storyboard> begun = new List<Media.Animation.Storyboard>();
        internal static List<DispatcherTimer> timers = new List<DispatcherTimer>();

        public static TimeSpan Now { get; private set; }

        /// <summary>
        /// Queues work for the UI thread; it runs on the next frame.
        /// </summary>
        public static void Post(Action action)
        {
            queue.Enqueue(action);
        }

        /// <summary>
        /// Drops everything a previous application left on the clock and makes this thread the UI
        /// thread, so that replies to asynchronous requests come back on a frame.
        /// </summary>
        public static void Reset()
        {
            queue.Clear();
            begun.Clear();
            timers.Clear();
            pendingOperations = 0;
            Now = TimeSpan.Zero;
            SynchronizationContext.SetSynchronizationContext(new FrameContext());
        }

        /// <summary>
        /// Runs one frame. Requests still under way are waited for (five seconds at the most), so
        /// that a reply from the site comes back on the frame after it was asked for.
        /// </summary>
        public static void Advance()
        {
            Stopwatch waited = Stopwatch.StartNew();
            while (pendingOperations > 0 && waited.Elapsed.TotalSeconds < 5)
            {
                RunQueue();
                Thread.Sleep(1);
            }
            Now += FrameLength;
            RunQueue();
            List<Media.Animation.Storyboard> completed = begun.ToList();
            begun.Clear();
            foreach (Media.Animation.Storyboard storyboard in completed)
                storyboard.Complete();
            foreach (DispatcherTimer timer in timers.ToList())
                timer.Advance();
        }

        private static void RunQueue()
        {
            int count = queue.Count;
            for (int i = 0; i < count && queue.TryDequeue(out Action action); i++)
                action();
        }

        private class FrameContext : SynchronizationContext
        {
            public override void Post(SendOrPostCallback d, object state)
            {
                FrameClock.Post(() => d(state));
            }

            public override void OperationStarted()
            {
                Interlocked.Increment(ref pendingOperations);
            }

            public override void OperationCompleted()
            {
                Interlocked.Decrement(ref pendingOperations);
            }
        }
    }

    public class DispatcherTimer
    {
        private TimeSpan last;

        public TimeSpan Interval { get; set; }
        public event EventHandler Tick;

        public void Start()
        {
            last = FrameClock.Now;
            FrameClock.timers.Add(this);
        }

        internal void Advance()
        {
            if (FrameClock.Now - last >= Interval)
            {
                last = FrameClock.Now;
                Tick?.Invoke(this, EventArgs.Empty);
            }
        }
    }
}

namespace System.Windows.Media.Animation
{
    /// <summary>
    /// Only its timing is kept: Completed is raised on the frame after Begin.
    /// </summary>
    public class Storyboard
    {
        public TimeSpan Duration { get; set; }
        public event EventHandler Completed;

        public void Begin()
        {
            Threading.FrameClock.begun.Add(this);
        }

        internal void Complete()
        {
            Completed?.Invoke(this, EventArgs.Empty);
        }
    }
}
