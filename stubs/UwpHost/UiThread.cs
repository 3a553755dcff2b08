// Stand-in for the UWP UI thread and its dispatcher (CoreDispatcher), which Xamarin.Forms runs on:
// one thread with its own SynchronizationContext; work posted to it runs in order. It counts the
// async void methods under way on it, so that the host can tell when the UI has settled.
using System;
using System.Collections.Concurrent;
using System.Threading;
using System.Threading.Tasks;

namespace UwpHost
{
    public sealed class UiThread : SynchronizationContext
    {
        private readonly BlockingCollection<Action> _queue = new BlockingCollection<Action>();
        private readonly Thread _thread;
        private int _queued;
        private int _operations;
        private bool _stopped;

        public UiThread()
        {
            _thread = new Thread(Run) { IsBackground = true, Name = "UI" };
            _thread.Start();
        }

        /// <summary>
        /// Raised on the UI thread each time the posted work has run out.
        /// </summary>
        public event Action Emptied;

        /// <summary>
        /// Raised with each exception that escapes work run on the UI thread (UWP's UnhandledException).
        /// </summary>
        public event Action<Exception> Unhandled;

        public bool IsCurrent => Thread.CurrentThread == _thread;

        public bool IsEmpty => _queued == 0;

        public bool HasOperations => _operations > 0;

        public int Operations => _operations;

        public override void Post(SendOrPostCallback d, object state)
        {
            Interlocked.Increment(ref _queued);
            _queue.Add(() => d(state));
        }

        public override void Send(SendOrPostCallback d, object state)
        {
            if (IsCurrent)
                d(state);
            else
                Invoke(() => { d(state); return true; });
        }

        public override SynchronizationContext CreateCopy()
        {
            return this;
        }

        public override void OperationStarted()
        {
            if (!IsToast())
                Interlocked.Increment(ref _operations);
        }

        public override void OperationCompleted()
        {
            if (!IsToast())
                Interlocked.Decrement(ref _operations);
        }

        /// <summary>
        /// A toast (Acr.UserDialogs stand-in) stays up for its duration in an async method of its
        /// own: that wait is no work of the UI.
        /// </summary>
        private static bool IsToast()
        {
            return Environment.StackTrace.Contains("Acr.UserDialogs.FormsUserDialogs.Toast(");
        }

        /// <summary>
        /// Runs the function on the UI thread and waits for its result; its exception is rethrown.
        /// </summary>
        public T Invoke<T>(Func<T> function)
        {
            if (IsCurrent)
                return function();
            var result = new TaskCompletionSource<T>();
            Post(_ =>
            {
                try
                {
                    result.SetResult(function());
                }
                catch (Exception ex)
                {
                    result.SetException(ex);
                }
            }, null);
            return result.Task.GetAwaiter().GetResult();
        }

        /// <summary>
        /// The thread ends after the work posted so far; what is posted later (a late timer or
        /// continuation) is never run.
        /// </summary>
        public void Stop()
        {
            Post(_ => _stopped = true, null);
        }

        private void Run()
        {
            SetSynchronizationContext(this);
            foreach (var action in _queue.GetConsumingEnumerable())
            {
                Guard(action);
                if (Interlocked.Decrement(ref _queued) == 0)
                    Guard(() => Emptied?.Invoke());
                if (_stopped)
                    return;
            }
        }

        private void Guard(Action action)
        {
            try
            {
                action();
            }
            catch (Exception ex)
            {
                Unhandled?.Invoke(ex);
            }
        }
    }
}
