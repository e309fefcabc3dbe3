/*
 * Contract for queuing, running or delaying actions, with explicit start and stop.
 */
using System;

namespace TorvoLin
{
    public interface IGUITask
    {
        void AddTask(Action param);

        void RunTask(Action param);

        void DelayTask(Action param, int delay);

        void Startup();

        void Shutdown();
    }
}
