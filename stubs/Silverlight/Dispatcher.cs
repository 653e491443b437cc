// Stand-in for Silverlight 4's UI dispatcher and its timers (System.Windows.Threading), written from this
// project's callers. There is one dispatcher, and its clock moves only when the host or a test moves it.
using System;
using System.Collections.Generic;

namespace System.Windows.Threading
{
    /// <summary>
    /// Runs queued actions and due timer ticks in time order as its clock is moved.
    /// </summary>
    public class Dispatcher
    {
        private TimeSpan now;
        private Queue<Action> queue = new Queue<Action>();
        private List<DispatcherTimer> timers = new List<DispatcherTimer>();

        internal Dispatcher()
        {
        }

        internal TimeSpan Now
        {
            get { return now; }
        }

        internal List<DispatcherTimer> Timers
        {
            get { return timers; }
        }

        public void BeginInvoke(Action action)
        {
            queue.Enqueue(action);
        }

        /// <summary>
        /// Stand-in only: moves the clock by the given time, running the queued actions and each
        /// timer tick that falls due on the way, earliest first.
        /// </summary>
        public void Advance(TimeSpan time)
        {
            TimeSpan end = now + time;
            while (true)
            {
                while (queue.Count > 0)
                {
                    Invoke(queue.Dequeue());
                }
                DispatcherTimer next = null;
                foreach (DispatcherTimer timer in timers)
                {
                    if (timer.Due <= end && (next == null || timer.Due < next.Due))
                    {
                        next = timer;
                    }
                }
                if (next == null)
                {
                    break;
                }
                now = next.Due;
                // A new interval set during the tick counts from the tick after this one.
                next.Due = now + next.Interval;
                Invoke(next.RaiseTick);
            }
            now = end;
        }

        /// <summary>
        /// An exception that escapes goes to Application.UnhandledException and on up unless handled.
        /// </summary>
        private static void Invoke(Action action)
        {
            try
            {
                action();
            }
            catch (Exception exception)
            {
                if (Application.Current == null || !Application.Current.RaiseUnhandledException(exception))
                {
                    throw;
                }
            }
        }
    }

    /// <summary>
    /// Raises Tick on the UI dispatcher every Interval while it is enabled.
    /// </summary>
    public class DispatcherTimer
    {
        private TimeSpan interval;
        private TimeSpan due;

        public event EventHandler Tick;

        public TimeSpan Interval
        {
            get { return interval; }
            set { interval = value; }
        }

        public bool IsEnabled
        {
            get { return Dispatcher.Timers.Contains(this); }
        }

        internal TimeSpan Due
        {
            get { return due; }
            set { due = value; }
        }

        private static Dispatcher Dispatcher
        {
            get { return Deployment.Current.Dispatcher; }
        }

        public void Start()
        {
            due = Dispatcher.Now + interval;
            if (!IsEnabled)
            {
                Dispatcher.Timers.Add(this);
            }
        }

        public void Stop()
        {
            Dispatcher.Timers.Remove(this);
        }

        internal void RaiseTick()
        {
            if (Tick != null)
            {
                Tick(this, EventArgs.Empty);
            }
        }
    }
}

namespace System.Windows.Input
{
    /// <summary>
    /// The keys that this program reads; any other is Unknown.
    /// </summary>
    public enum Key
    {
        Unknown,
        Left,
        Up,
        Right,
        Down
    }

    /// <summary>
    /// Handles KeyUp.
    /// </summary>
    public delegate void KeyEventHandler(object sender, KeyEventArgs e);

    /// <summary>
    /// Arguments of KeyUp: the key released.
    /// </summary>
    public class KeyEventArgs : RoutedEventArgs
    {
        private Key key;

        internal KeyEventArgs(Key key)
        {
            this.key = key;
        }

        public Key Key
        {
            get { return key; }
        }
    }
}

namespace System.Windows.Data
{
    /// <summary>
    /// Converts a bound value on its way to the target and back.
    /// </summary>
    public interface IValueConverter
    {
        object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture);

        object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture);
    }
}
