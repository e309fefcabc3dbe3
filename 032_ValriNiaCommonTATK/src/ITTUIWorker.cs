/*
 * Contract for a task's UI object: OnCreateUI returns it, Show and Close act on it, and further
 * methods pass time, progress, timeout and error updates.
 */
using System;

namespace ValriNia.Common.TATK
{
    public interface ITTUIWorker : IDisposable
    {
        bool Enable { get; set; }

        object TaskUI { get; set; }

        Func<Object> OnCreateUI { get; set; }

        void Show(Object param);

        void Close();

        void UpdateTime(int param);

        void UpdateProgress(float param);

        void OnTimeout(object param);

        void OnError(object param);
    }
}
