/*
 * Static access to a task's shared objects through its "SharedWorker". When given anything other
 * than an ITTInstance, AddResource does nothing and GetResource returns default(T).
 */
using NLog;
using NLog.Layouts;

namespace TorvoLin.Common.TATK
{
    public static class TTSharedHelper
    {
        private static Logger log = LogManager.GetCurrentClassLogger();

        public static void AddResource(object task, string name, object res)
        {
            ITTInstance tti = task as ITTInstance;
            if (tti == null)
            {
                return;
            }
            ITTSharedWorker ttsw = null;
            tti.TryGetObject("SharedWorker", out ttsw);
            if (ttsw == null)
            {
                // AddResource creates the shared worker on first use, whereas GetResource below
                // never creates one and returns default(T) when it is absent.
                ttsw = new TTSharedWorkerImpl();
                tti.AddObject(ttsw);
            }
            ttsw.AddResource(name, res);
        }

        public static T GetResource<T>(object task, string name)
        {
            T s = default(T);
            ITTInstance tti = task as ITTInstance;
            if (tti == null)
            {
                return s;
            }
            ITTSharedWorker ttsw = null;
            tti.TryGetObject("SharedWorker", out ttsw);
            if (ttsw == null)
            {
                return s;
            }
            s = ttsw.GetResource<T>(name);
            return s;
        }
    }
}
