namespace Eclr.Pcos
{
    using System.Threading;

    /// <summary>
    /// Defines the Event Class.
    /// Invoking an event runs its EventProcess delegate, if one is set.
    /// </summary>
    public class Event : Eclr.DcgNonGeneric
    {
        public string Name;
        public ThreadStart EventProcess;

        public Event()
        {
        }
        
        /// <summary>
        /// An Event with no EventProcess does nothing when invoked, so Invoke can be called without
        /// a null check.
        /// </summary>
        public void Invoke()
        {
            if (EventProcess != null)
            {
                EventProcess();
            }
        }
    }

}
