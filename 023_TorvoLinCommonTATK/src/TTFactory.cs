/*
 * Returns new concrete TATK objects behind their interfaces, building a fresh one on every call so
 * nothing is shared between callers.
 */
namespace TorvoLin.Common.TATK
{
    /// <summary>
    /// 任务及其常用工作者的创建；
    /// </summary>
    public static class TTFactory
    {
        public static ITTInstance CreateInstance()
        {
            return new TTInstanceImpl();
        }

        public static ITTUIWorker CreateUIWorker()
        {
            return new TTUIWorkerImpl();
        }

        public static ITTMainWorker CreateMainWorker()
        {
            return new TTMainWorkerImpl();
        }
    }
}
