// Stand-in for the phone's UI thread: one thread that runs posted work in order. It counts the async
// operations in flight (OperationStarted/OperationCompleted), so the host can tell when the app is idle.
using System;
using System.Collections.Generic;
using System.Threading;

namespace Cytanix.Host
{
    public class MainThread : SynchronizationContext
    {
        private readonly Queue<(SendOrPostCallback callback, object state)> queue = new Queue<(SendOrPostCallback, object)>();
        private readonly Thread thread = Thread.CurrentThread;
        private int pending;

        public bool IsCurrent => Thread.CurrentThread == thread;

        public override SynchronizationContext CreateCopy() => this;

        public override void Post(SendOrPostCallback d, object state)
        {
            lock (queue)
            {
                queue.Enqueue((d, state));
                Monitor.PulseAll(queue);
            }
        }

        public override void Send(SendOrPostCallback d, object state)
        {
            if (IsCurrent)
            {
                d(state);
                return;
            }
            using (var done = new ManualResetEventSlim())
            {
                Post(s => { try { d(s); } finally { done.Set(); } }, state);
                done.Wait();
            }
        }

        public override void OperationStarted() => Interlocked.Increment(ref pending);

        public override void OperationCompleted()
        {
            lock (queue)
            {
                Interlocked.Decrement(ref pending);
                Monitor.PulseAll(queue);
            }
        }

        // Runs posted work until nothing is queued and no operation is in flight, or until stop() holds.
        // Once the run has lasted a second (the app waits, e.g. on a delay), waiting() is called once while nothing
        // is queued, so the screen is shown as it is during the wait.
        public void RunUntilIdle(Func<bool> stop, Action waiting = null)
        {
            SetSynchronizationContext(this);
            var started = DateTime.UtcNow;
            var called = false;
            while (true)
            {
                (SendOrPostCallback callback, object state) work;
                lock (queue)
                {
                    while (queue.Count == 0)
                    {
                        if (Volatile.Read(ref pending) <= 0 || stop())
                            return;
                        if (waiting != null && !called && DateTime.UtcNow - started > TimeSpan.FromSeconds(1))
                            break;
                        Monitor.Wait(queue, 100);
                    }
                    work = queue.Count > 0 ? queue.Dequeue() : default;
                }
                if (work.callback == null)
                {
                    called = true;
                    waiting();
                    continue;
                }
                work.callback(work.state);
            }
        }
    }
}
