/*
 * Contract for a task timer with a lock, a count and Run.
 */
using System;

namespace ValriNia.Common.TATK
{
    public interface ITTTimer : IDisposable
    {
        object TimerLock { get; set; }

        object Task { get; set; }

        int TimeCount { get; set; }

        void Run(object param);
    }
}
