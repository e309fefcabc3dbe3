/*
 * Contract for a timeout check whose Run takes a parameter and returns a bool. It keeps front,
 * back and overall totals, a running count, error, reset and back-wait flags, and an OnTimeout
 * callback.
 */
using System;

namespace ValriNia.Common.TATK
{
    public interface ITTTimeoutCheckWorker : IDisposable
    {
        bool Enable { get; set; }

        object CheckLock { get; set; }

        bool IsError { get; set; }

        bool IsReset { get; set; }

        bool BackWait { get; set; }

        int Total { get; set; }

        int FrontTotal { get; set; }

        int BackTotal { get; set; }

        int TimeCount { get; set; }

        Action<Object> OnTimeout { get; set; }

        void Reset();

        bool Run(object param);

    }
}
