// Stand-in: the phone's one UI thread. Dispatcher.BeginInvoke, DispatcherTimer and the synchronization context of
// async methods all post to one queue, which the phone pumps after each command until the app is idle: queue
// empty, no timer due, and no async void method still running.
using System.Collections.Generic;
using System.Linq;
using System.Threading;

namespace System.Windows.Threading
{
    public class Dispatcher
    {
        internal static Dispatcher Current = new Dispatcher();

        // How long a pump waits at most for async methods and timers.
        static readonly TimeSpan Limit = TimeSpan.FromSeconds(10);

        readonly Queue<Action> queue = new Queue<Action>();
        internal readonly List<DispatcherTimer> Timers = new List<DispatcherTimer>();
        int running;

        public void BeginInvoke(Action a)
        {
            lock (queue)
            {
                queue.Enqueue(a);
                Monitor.PulseAll(queue);
            }
        }

        /// <summary>
        /// Runs one touch of the phone on the UI thread, then all it set going until the app is idle.
        /// </summary>
        internal void Run(Action action)
        {
            SynchronizationContext previous = SynchronizationContext.Current;
            SynchronizationContext.SetSynchronizationContext(new Context(this));
            try
            {
                action();
                Pump();
            }
            finally
            {
                SynchronizationContext.SetSynchronizationContext(previous);
            }
        }

        void Pump()
        {
            DateTime end = DateTime.UtcNow + Limit;
            while (DateTime.UtcNow < end)
            {
                Action next = null;
                lock (queue)
                {
                    if (queue.Count > 0)
                        next = queue.Dequeue();
                    else
                    {
                        DispatcherTimer timer = Timers.Where(t => t.IsEnabled).OrderBy(t => t.Due).FirstOrDefault();
                        TimeSpan wait = timer == null ? Limit : timer.Due - DateTime.UtcNow;
                        if (wait <= TimeSpan.Zero)
                            next = timer.Fire;
                        else if ((timer != null && wait < TimeSpan.FromSeconds(1)) || running > 0)
                            Monitor.Wait(queue, wait < TimeSpan.FromMilliseconds(50) ? wait : TimeSpan.FromMilliseconds(50));
                        else
                            return;
                    }
                }
                if (next != null)
                    next();
            }
        }

        /// <summary>
        /// Posts continuations to the queue and counts the async void methods that are still running.
        /// </summary>
        class Context : SynchronizationContext
        {
            readonly Dispatcher dispatcher;

            public Context(Dispatcher dispatcher)
            {
                this.dispatcher = dispatcher;
            }

            public override void Post(SendOrPostCallback d, object state)
            {
                dispatcher.BeginInvoke(() => d(state));
            }

            public override SynchronizationContext CreateCopy()
            {
                return this;
            }

            public override void OperationStarted()
            {
                Interlocked.Increment(ref dispatcher.running);
            }

            public override void OperationCompleted()
            {
                Interlocked.Decrement(ref dispatcher.running);
                dispatcher.BeginInvoke(() => { });
            }
        }
    }

    public class DispatcherTimer
    {
        internal DateTime Due;

        public TimeSpan Interval { get; set; }

        public bool IsEnabled { get; private set; }

        public event EventHandler Tick;

        public void Start()
        {
            Due = DateTime.UtcNow + Interval;
            IsEnabled = true;
            if (!Dispatcher.Current.Timers.Contains(this))
                Dispatcher.Current.Timers.Add(this);
        }

        public void Stop()
        {
            IsEnabled = false;
        }

        internal void Fire()
        {
            Due = DateTime.UtcNow + Interval;
            Tick?.Invoke(this, EventArgs.Empty);
        }
    }
}
