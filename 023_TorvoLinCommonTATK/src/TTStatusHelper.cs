/*
 * Reads a task's current status from its "StatusWorker", returning null when the argument is null,
 * is not an ITTInstance, or has no status worker.
 */
using TorvoLin.Common.TATK;
using NLog;

namespace TorvoLin.Common.TATK
{
    public static class TTStatusHelper
    {
        private static Logger log = LogManager.GetCurrentClassLogger();

        /// <summary>
        /// 获取任务状态
        /// </summary>
        public static string GetStatus(object param)
        {
            string s = null;
            if (param == null)
            {
                return s;
            }
            ITTInstance tti = param as ITTInstance;
            if (tti == null)
            {
                return s;
            }
            ITTStatusWorker tsw = tti.GetObject<ITTStatusWorker>("StatusWorker");
            if (tsw == null)
            {
                return s;
            }
            s = tsw.Status;
            return s;
        }
    }
}
