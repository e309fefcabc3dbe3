/*
 * Two status triggers keep a parent task and a child task linked. TTParentALLStatusTriggerImpl
 * acts on the task that holds a "ParentWorker". On that task's "Startup" it stores the task in the
 * parent's "SubWorker". When the task ends, it clears that link and, under the parent's task lock,
 * either passes a "Shutdown" or "Cancel" status on to the parent or calls the parent worker's
 * OnChildTaskOver. TTSubALLStatusTriggerImpl acts on the task that holds a "SubWorker". When that
 * task ends, it removes the child's ParentWorker under the child's task lock and gives the child
 * its own status. Both triggers ignore "Running" and empty statuses.
 */
using NLog;
using System;

namespace TorvoLin.Common.TATK
{
    public class TTParentALLStatusTriggerImpl : ITTStatusTrigger
    {
        private static Logger log = LogManager.GetCurrentClassLogger();

        public string[] StatusArray
        {
            get
            {
                return null;
            }
        }
        public void OnStatus(object task)
        {
            string status = TTStatusHelper.GetStatus(task);
            if (String.IsNullOrEmpty(status))
            {
                return;
            }

            switch (status)
            {
                case "Startup":
                    {
                        ITTInstance instance = task as ITTInstance;
                        if (instance == null)
                        {
                            break;
                        }

                        // Only a task carrying a ParentWorker whose Task is an ITTInstance gets
                        // linked; in any other case the parent is left untouched.
                        ITTParentWorker parentWorker = null;
                        instance.TryGetObject("ParentWorker", out parentWorker);
                        if (parentWorker == null)
                        {
                            break;
                        }

                        ITTInstance parentInstance = parentWorker.Task as ITTInstance;
                        if (parentInstance == null)
                        {
                            break;
                        }

                        //建立和父任务关联的数据
                        ITTSubWorker subWorker = null;
                        parentInstance.TryGetObject("SubWorker", out subWorker);
                        // The parent keeps a single SubWorker, created on first use, so a second
                        // child starting overwrites the link to the first.
                        if (subWorker == null)
                        {
                            subWorker = new TTSubWorkerImpl();
                            parentInstance.AddObject(subWorker);
                        }

                        subWorker.Task = task;
                    }
                    break;

                case "Running":
                    { 
                    }
                    break;

                // Shutdown and Cancel copy the child's status onto the parent; any other ending
                // status, in the default branch, instead calls OnChildTaskOver.
                case "Shutdown":
                case "Cancel":
                    {
                        ITTInstance instance = task as ITTInstance;
                        if (instance == null)
                        {
                            break;
                        }

                        // Removed before the cleanup, so a later ending status for the same task
                        // finds no ParentWorker and stops here.
                        ITTParentWorker parentWorker = instance.RemoveObject<ITTParentWorker>("ParentWorker");
                        if (parentWorker == null)
                        {
                            break;
                        }

                        ITTInstance parentInstance = parentWorker.Task as ITTInstance;
                        // The back-reference is cleared at once, before the parent's lock is
                        // taken.
                        parentWorker.Task = null;
                        if (parentInstance != null)
                        {
                            //请理子任务和父任务关联的数据
                            ITTLockWorker lockWorker = null;
                            parentInstance.TryGetObject("LockWorker", out lockWorker);
                            // If the parent has no LockWorker or a null TaskLock, its SubWorker
                            // link and status stay unchanged, but the ParentWorker is still
                            // disposed below.
                            if (lockWorker != null)
                            {
                                object taskLock = lockWorker.TaskLock;
                                if (taskLock != null)
                                {
                                    lock (taskLock)
                                    {
                                        ITTSubWorker subWorker = null;
                                        parentInstance.TryGetObject("SubWorker", out subWorker);
                                        // Reference check: the link is cleared only if it still
                                        // names this task, so a newer child that has already
                                        // replaced it keeps its link.
                                        if (subWorker != null && Object.ReferenceEquals(subWorker.Task, task))
                                        {
                                            subWorker.Task = null;
                                        }

                                        // The parent takes the same status (Shutdown or Cancel)
                                        // under the same lock that guarded the link clearing.
                                        parentInstance.UpdateStatus(status);
                                    }
                                }
                            }
                        }

                        parentWorker.Dispose();
                        parentWorker = null;
                    }
                    break;

                default:
                    {
                        ITTInstance instance = task as ITTInstance;
                        if (instance == null)
                        {
                            break;
                        }

                        ITTParentWorker parentWorker = instance.RemoveObject<ITTParentWorker>("ParentWorker");
                        if (parentWorker == null)
                        {
                            break;
                        }

                        ITTInstance parentInstance = parentWorker.Task as ITTInstance;
                        parentWorker.Task = null;
                        if (parentInstance != null)
                        {
                            //请理子任务和父任务关联的数据
                            ITTLockWorker lockWorker = null;
                            parentInstance.TryGetObject("LockWorker", out lockWorker);
                            if (lockWorker != null)
                            {
                                object taskLock = lockWorker.TaskLock;
                                if (taskLock != null)
                                {
                                    lock (taskLock)
                                    {
                                        ITTSubWorker subWorker = null;
                                        parentInstance.TryGetObject("SubWorker", out subWorker);
                                        if (subWorker != null && Object.ReferenceEquals(subWorker.Task, task))
                                        {
                                            subWorker.Task = null;
                                        }

                                        // OnChildTaskOver receives the parent instance, not the
                                        // child, and runs while the parent's task lock is held; an
                                        // exception from it is logged and does not stop the
                                        // disposal below.
                                        Action<object> notifyChildTaskOver = parentWorker.OnChildTaskOver;
                                        if (notifyChildTaskOver != null)
                                        {
                                            try
                                            {
                                                notifyChildTaskOver.Invoke(parentInstance);
                                            }
                                            catch (Exception e)
                                            {
                                                log.Error(e, "调用子任务结束的委托时发生错误");
                                            }
                                        }
                                    }
                                }
                            }
                        }

                        parentWorker.Dispose();
                        parentWorker = null;
                    }
                    break;
            }
        }

        public void Dispose()
        {
        }
    }

    public class TTSubALLStatusTriggerImpl : ITTStatusTrigger
    {
        private static Logger log = LogManager.GetCurrentClassLogger();

        public string[] StatusArray
        {
            get
            {
                return null;
            }
        }
        public void OnStatus(object task)
        {
            string status = TTStatusHelper.GetStatus(task);
            if (String.IsNullOrEmpty(status))
            {
                return;
            }

            switch (status)
            {
                case "Startup":
                    { 
                    
                    }
                    break;

                case "Running":
                    {
                    }
                    break;

                default:
                    {
                        ITTInstance instance = task as ITTInstance;
                        if (instance == null)
                        {
                            break;
                        }

                        // When this task ends, its SubWorker is removed and its child reference is
                        // cleared before the child itself is touched.
                        ITTSubWorker subWorker = instance.RemoveObject<ITTSubWorker>("SubWorker");
                        if (subWorker == null)
                        {
                            break;
                        }

                        ITTInstance subInstance = subWorker.Task as ITTInstance;
                        subWorker.Task = null;
                        if (subInstance == null)
                        {
                            break;
                        }

                        ITTLockWorker lockWorker = null;
                        subInstance.TryGetObject("LockWorker", out lockWorker);
                        // Without the child's LockWorker or TaskLock, the child keeps its
                        // ParentWorker and its status.
                        if (lockWorker == null)
                        {
                            break;
                        }
                        object taskLock = lockWorker.TaskLock;
                        if (taskLock == null)
                        {
                            break;
                        }
                        lock (taskLock)
                        {
                            // Removing the child's ParentWorker means the child's own ending
                            // status later finds none, so it does not try to update this parent
                            // again; the child then takes this task's ending status.
                            ITTParentWorker parentWorker = subInstance.RemoveObject<ITTParentWorker>("ParentWorker");
                            if (parentWorker != null)
                            {
                                parentWorker.Dispose();
                                parentWorker = null;
                            }

                            subInstance.UpdateStatus(status);
                        }
                    }
                    break;
            }
        }

        public void Dispose()
        {
        }
    }
}
