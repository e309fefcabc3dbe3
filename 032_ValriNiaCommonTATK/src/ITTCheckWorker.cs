/*
 * Contract for a check worker whose Run takes a parameter and returns a bool, with an OnCheck
 * predicate, an OnError callback, and interval, time and error counters including ErrorMax.
 */
using System;

namespace ValriNia.Common.TATK
{
    public interface ITTCheckWorker : IDisposable
    {
        object TaskLock { get; set; }

        bool Enable { get; set; }

        int Interval { get; set; }

        int TimeCount { get; set; }

        int ErrorCount { get; set; }

        int ErrorMax { get; set; }

        Func<object, bool> OnCheck { get; set; }

        Action<object> OnError { get; set; }

        bool Run(object param);
    }
}
