/*
 * Returns the child task that a parent reaches through its "SubWorker". It returns null when the
 * argument is not an ITTInstance, when it has no SubWorker, or when the linked task is not an
 * ITTInstance.
 */
using NLog;

namespace TorvoLin.Common.TATK
{
    public static class TTSubHelper
    {
        private static Logger log = LogManager.GetCurrentClassLogger();

        public static ITTInstance GetSubInstance(object param)
        {
            ITTInstance subInstance = null;
            ITTInstance parentInstance = param as ITTInstance;
            if (parentInstance == null)
            {
                return subInstance;
            }
            ITTSubWorker subWorker = null;
            parentInstance.TryGetObject("SubWorker", out subWorker);
            if (subWorker == null)
            {
                return subInstance;
            }
            subInstance = subWorker.Task as ITTInstance;

            return subInstance;
        }
    }
}
