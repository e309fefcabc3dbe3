/*
 * Looks up a named resource held by a task's resource worker. Any object that is not a task
 * instance, or a task with no resource worker, yields default(T) instead of a resource.
 */
namespace TorvoLin.Common.TATK
{
    public static class TTResourceHelper
    {
        /// <summary>
        /// 获取任务资源工作者中的资源；不是任务或没有资源工作者时返回default(T)；
        /// </summary>
        public static T GetResource<T>(object task, string name)
        {
            ITTInstance tti = task as ITTInstance;
            if (tti == null)
            {
                return default(T);
            }
            ITTResourceWorker resourceWorker = null;
            tti.TryGetObject("ResourceWorker", out resourceWorker);
            if (resourceWorker == null)
            {
                return default(T);
            }
            return resourceWorker.GetResource<T>(name);
        }
    }
}
