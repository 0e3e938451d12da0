using System;

namespace AnyMap.Intermediate
{
    /// <summary>
    /// Carries progress and loading events from the import to its subscribers. Events are raised
    /// on the calling thread, which may be a worker or timer thread, so subscribers marshal to
    /// their UI thread themselves.
    /// </summary>
    public sealed class EventDispatcher
    {
        public event EventHandler<ProgressStartEventArgs> ProjectProgressStart;
        public event EventHandler<ProgressStateEventArgs> ProgressState;
        public event EventHandler ProjectLoaded;
        /// <summary>
        /// The argument is the error message.
        /// </summary>
        public event EventHandler<string> ProjectLoadingError;

        public void RaiseProjectProgressStart(string Name, int MajorMin, int MajorMax)
        {
            EventHandler<ProgressStartEventArgs> Handler = ProjectProgressStart;
            if (Handler != null)
            {
                Handler(this, new ProgressStartEventArgs(Name, MajorMin, MajorMax));
            }
        }

        public void RaiseProgressState(int CurrentMajor, int MinorMin, int MinorMax, int MinorValue)
        {
            EventHandler<ProgressStateEventArgs> Handler = ProgressState;
            if (Handler != null)
            {
                Handler(this, new ProgressStateEventArgs(CurrentMajor, MinorMin, MinorMax, MinorValue));
            }
        }

        public void RaiseProjectLoaded()
        {
            EventHandler Handler = ProjectLoaded;
            if (Handler != null)
            {
                Handler(this, EventArgs.Empty);
            }
        }

        public void RaiseProjectLoadingError(string Message)
        {
            EventHandler<string> Handler = ProjectLoadingError;
            if (Handler != null)
            {
                Handler(this, Message);
            }
        }
    }
}
