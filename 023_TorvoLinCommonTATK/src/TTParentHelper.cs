/*
 * Resolves a shared resource for a child task through its "ParentWorker" entry and that worker's
 * SharedWorker.
 */
namespace TorvoLin.Common.TATK
{
    public static class TTParentHelper
    {
        /// <summary>
        /// 子任务通过父工作器获取父任务的共享资源；没有父工作器或共享工作器时返回default(T)；
        /// </summary>
        public static T GetSharedResource<T>(object task, string name)
        {
            ITTInstance tti = task as ITTInstance;
            if (tti == null)
            {
                return default(T);
            }
            ITTParentWorker parentWorker = null;
            tti.TryGetObject("ParentWorker", out parentWorker);
            // A task that is not an ITTInstance, a missing parent worker or a missing shared
            // worker all give the same default(T) as a missing resource.
            if (parentWorker == null || parentWorker.SharedWorker == null)
            {
                return default(T);
            }
            return parentWorker.SharedWorker.GetResource<T>(name);
        }
    }
}
