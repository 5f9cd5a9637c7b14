// Stand-in for the Android phone: its one main (UI) thread. Work posted to it (Device.BeginInvokeOnMainThread,
// await continuations, Device.StartTimer ticks) runs there in order; IsIdle tells when nothing is left to do soon.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Threading.Tasks;

namespace Solrivik.Phone
{
    public sealed class MainLoop : SynchronizationContext
    {
        // Work that is due within this time keeps the phone busy (the app waits 100..1500 ms here and there).
        public static TimeSpan Horizon { get; set; } = TimeSpan.FromSeconds(2);

        // The queue must have been empty this long before the phone counts as idle.
        static readonly TimeSpan Settle = TimeSpan.FromMilliseconds(50);

        readonly object gate = new object();
        readonly Queue<Action> queue = new Queue<Action>();
        readonly List<Timer> timers = new List<Timer>();
        readonly Stopwatch clock = Stopwatch.StartNew();
        readonly Thread thread;
        bool running;
        bool stopping;
        TimeSpan lastWork;

        // Called on the main thread each time the queue runs dry after some work (the phone's "frame").
        public Action Frame { get; set; }

        // An exception thrown by posted work (as an app crash would show in the log).
        public event Action<Exception> Crashed;

        public MainLoop()
        {
            thread = new Thread(Run) { Name = "phone main thread", IsBackground = true };
            thread.Start();
        }

        public bool IsMainThread => Thread.CurrentThread == thread;

        public override void Post(SendOrPostCallback d, object state)
        {
            Post(() => d(state));
        }

        public override void Send(SendOrPostCallback d, object state)
        {
            Invoke(() => { d(state); return 0; });
        }

        public override SynchronizationContext CreateCopy() => this;

        public void Post(Action action)
        {
            lock (gate)
            {
                queue.Enqueue(action);
                lastWork = clock.Elapsed;
                Monitor.PulseAll(gate);
            }
        }

        // Runs func on the main thread and returns its result (its exception is thrown here).
        public T Invoke<T>(Func<T> func)
        {
            if (IsMainThread)
            {
                return func();
            }
            T result = default;
            Exception error = null;
            using (var done = new ManualResetEventSlim())
            {
                Post(() =>
                {
                    try { result = func(); }
                    catch (Exception e) { error = e; }
                    finally { done.Set(); }
                });
                done.Wait();
            }
            if (error != null)
            {
                System.Runtime.ExceptionServices.ExceptionDispatchInfo.Capture(error).Throw();
            }
            return result;
        }

        // Device.StartTimer: callback runs on the main thread every interval while it returns true.
        public void StartTimer(TimeSpan interval, Func<bool> callback)
        {
            lock (gate)
            {
                timers.Add(new Timer { Due = clock.Elapsed + interval, Interval = interval, Callback = callback });
                Monitor.PulseAll(gate);
            }
        }

        public void Stop()
        {
            lock (gate)
            {
                stopping = true;
                Monitor.PulseAll(gate);
            }
        }

        // Idle: nothing queued or running for a moment, no HTTP request open, no timer (a Device.StartTimer
        // before its first tick, a Task.Delay) due within Horizon. A timer that has ticked once and goes on
        // repeating is a clock, not pending work.
        public bool IsIdle
        {
            get
            {
                lock (gate)
                {
                    var now = clock.Elapsed;
                    if (running || queue.Count > 0 || now - lastWork < Settle)
                    {
                        return false;
                    }
                    foreach (var timer in timers)
                    {
                        if (!timer.Ticked && timer.Due - now <= Horizon)
                        {
                            return false;
                        }
                    }
                }
                return HttpWatch.Pending == 0 && !SystemTimers.AnyDueWithin(Horizon, this);
            }
        }

        // Waits (on the caller's thread) until IsIdle holds twice in a row; false when limit passed first.
        public bool WaitIdle(TimeSpan limit)
        {
            var end = clock.Elapsed + limit;
            int quiet = 0;
            while (clock.Elapsed < end)
            {
                quiet = IsIdle ? quiet + 1 : 0;
                if (quiet >= 2)
                {
                    return true;
                }
                Thread.Sleep(10);
            }
            return false;
        }

        void Run()
        {
            SetSynchronizationContext(this);
            bool dirty = true;
            while (true)
            {
                Action next = null;
                lock (gate)
                {
                    if (stopping)
                    {
                        return;
                    }
                    var now = clock.Elapsed;
                    if (queue.Count > 0)
                    {
                        next = queue.Dequeue();
                    }
                    else if (TakeDueTimer(now) is Timer timer)
                    {
                        next = () => RunTimer(timer);
                    }
                    else if (dirty && Frame != null)
                    {
                        next = Frame;
                        dirty = false;
                    }
                    else
                    {
                        var wait = TimeSpan.FromMilliseconds(100);
                        foreach (var t in timers)
                        {
                            if (t.Due - now < wait)
                            {
                                wait = t.Due - now;
                            }
                        }
                        Monitor.Wait(gate, wait < TimeSpan.Zero ? TimeSpan.Zero : wait);
                        continue;
                    }
                    running = true;
                }

                try
                {
                    next();
                }
                catch (Exception e)
                {
                    Crashed?.Invoke(e);
                }
                finally
                {
                    SetSynchronizationContext(this);
                    lock (gate)
                    {
                        running = false;
                        lastWork = clock.Elapsed;
                        // The frame itself does not call for another frame; other work does.
                        dirty = dirty || next != Frame;
                    }
                }
            }
        }

        Timer TakeDueTimer(TimeSpan now)
        {
            foreach (var timer in timers)
            {
                if (timer.Due <= now)
                {
                    timers.Remove(timer);
                    return timer;
                }
            }
            return null;
        }

        void RunTimer(Timer timer)
        {
            if (timer.Callback())
            {
                lock (gate)
                {
                    timer.Ticked = true;
                    timer.Due = clock.Elapsed + timer.Interval;
                    timers.Add(timer);
                }
            }
        }

        sealed class Timer
        {
            public TimeSpan Due;
            public TimeSpan Interval;
            public Func<bool> Callback;
            public bool Ticked;
        }
    }

    // Counts the HttpClient requests in flight in this process (HttpClient reports them on its diagnostic listener).
    static class HttpWatch
    {
        static int pending;
        static int started;

        public static int Pending => Volatile.Read(ref pending);

        public static void Start()
        {
            if (Interlocked.Exchange(ref started, 1) == 0)
            {
                DiagnosticListener.AllListeners.Subscribe(new Observer<DiagnosticListener>(listener =>
                {
                    if (listener.Name == "HttpHandlerDiagnosticListener")
                    {
                        listener.Subscribe(new Observer<KeyValuePair<string, object>>(OnEvent),
                            name => name == "System.Net.Http.Request" || name == "System.Net.Http.Response");
                    }
                }));
            }
        }

        static void OnEvent(KeyValuePair<string, object> e)
        {
            if (e.Key == "System.Net.Http.Request")
            {
                Interlocked.Increment(ref pending);
            }
            else if (e.Key == "System.Net.Http.Response")
            {
                Interlocked.Decrement(ref pending);
            }
        }

        sealed class Observer<T> : IObserver<T>
        {
            readonly Action<T> onNext;

            public Observer(Action<T> onNext)
            {
                this.onNext = onNext;
            }

            public void OnCompleted() { }

            public void OnError(Exception error) { }

            public void OnNext(T value) => onNext(value);
        }
    }

    // Looks into the runtime's timer queues for one-shot timers (Task.Delay, CancelAfter, Timer with no period)
    // that fire within a given time. There is no public API for this, so it reads the runtime's fields. A Task.Delay
    // counts only when what waits for it goes on on the phone's main thread (the process may hold other delays: a
    // test runner's own polling, for one).
    static class SystemTimers
    {
        const BindingFlags Any = BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Static | BindingFlags.Instance;
        static readonly Type QueueType = typeof(object).Assembly.GetType("System.Threading.TimerQueue");
        static readonly Type TimerType = typeof(object).Assembly.GetType("System.Threading.TimerQueueTimer");
        static readonly Type DelayType = typeof(Task).GetNestedType("DelayPromise", Any);
        static readonly PropertyInfo Instances = QueueType?.GetProperty("Instances", Any);
        static readonly PropertyInfo TickCount = QueueType?.GetProperty("TickCount64", Any);
        static readonly PropertyInfo SharedLock = QueueType?.GetProperty("SharedLock", Any);
        static readonly FieldInfo[] Lists = { QueueType?.GetField("_shortTimers", Any), QueueType?.GetField("_longTimers", Any) };
        static readonly FieldInfo Next = TimerType?.GetField("_next", Any);
        static readonly FieldInfo StartTicks = TimerType?.GetField("_startTicks", Any);
        static readonly FieldInfo DueTime = TimerType?.GetField("_dueTime", Any);
        static readonly FieldInfo Period = TimerType?.GetField("_period", Any);
        static readonly FieldInfo State = TimerType?.GetField("_state", Any);
        static readonly FieldInfo Continuation = typeof(Task).GetField("m_continuationObject", Any);

        public static bool AnyDueWithin(TimeSpan horizon, MainLoop loop)
        {
            if (Instances == null || TickCount == null || Next == null || StartTicks == null || DueTime == null || Period == null)
            {
                return false;
            }
            foreach (var queue in (Array)Instances.GetValue(null))
            {
                var sharedLock = SharedLock?.GetValue(queue) as Lock;
                sharedLock?.Enter();
                try
                {
                    long now = (long)TickCount.GetValue(null);
                    foreach (var list in Lists)
                    {
                        for (var timer = list?.GetValue(queue); timer != null; timer = Next.GetValue(timer))
                        {
                            uint due = (uint)DueTime.GetValue(timer);
                            uint period = (uint)Period.GetValue(timer);
                            if (period == uint.MaxValue && due != uint.MaxValue
                                && (long)StartTicks.GetValue(timer) + due - now <= (long)horizon.TotalMilliseconds
                                && ForTheApp(State?.GetValue(timer), loop))
                            {
                                return true;
                            }
                        }
                    }
                }
                finally
                {
                    sharedLock?.Exit();
                }
            }
            return false;
        }

        static bool ForTheApp(object state, MainLoop loop)
        {
            if (DelayType == null || Continuation == null || state?.GetType() != DelayType)
            {
                return true;
            }
            var continuation = Continuation.GetValue(state);
            var continuations = continuation is System.Collections.IEnumerable many ? many.Cast<object>() : new[] { continuation };
            return continuations.Any(c => Holds(c, loop, 2));
        }

        // The object, or an object its fields hold (depth levels down), is the loop.
        static bool Holds(object value, MainLoop loop, int depth)
        {
            if (value == null)
            {
                return false;
            }
            if (ReferenceEquals(value, loop))
            {
                return true;
            }
            if (depth == 0 || value is string || value.GetType().IsPrimitive)
            {
                return false;
            }
            for (var type = value.GetType(); type != null && type != typeof(object); type = type.BaseType)
            {
                foreach (var field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (!field.FieldType.IsValueType && Holds(field.GetValue(value), loop, depth - 1))
                    {
                        return true;
                    }
                }
            }
            return false;
        }
    }
}
