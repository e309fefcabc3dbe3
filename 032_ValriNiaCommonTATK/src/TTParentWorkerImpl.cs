using System;

namespace ValriNia.Common.TATK
{
    /// <summary>
    /// A child task's link to its parent task: the parent (Task), what to call when the child is
    /// over (TTInstanceImpl calls OnChildTaskOver with Task), the parent's shared resources and
    /// the child's own resources kept on the parent's side (such as the row it reports on).
    /// </summary>
    public class TTParentWorkerImpl : TTSharedWorkerImpl, ITTParentWorker
    {
        public object Task { get; set; }

        public Action<Object> OnChildTaskOver { get; set; }

        public ITTSharedWorker SharedWorker { get; set; }
    }
}
