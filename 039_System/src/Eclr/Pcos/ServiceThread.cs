/*
 * Queues function blocks for deferred callback work on one service task. Constructing any
 * ServiceFB calls Initialize, which creates that task only when none exists yet. AnnounceService
 * appends a block to a singly linked list through its next field, or runs its __cb at once when
 * the resource is not running. Exec, the task body, counts the list, then calls __cb on that many
 * entries from the head, unlinking each under the same lock used for appending.
 */
using System.Threading;
using System.Iec61131Lib;

namespace Eclr.Pcos
{
    public class ServiceFB
    {
        public ServiceFB next;
        public ServiceFB ()
        {
            ServiceThread.Initialize();
        }
        public virtual void __cb()
        {
        }
    }

    public class ServiceThread
    {
        static ServiceFB top;
        static Task task;

        public unsafe static void Initialize()
        {
            if (task == null)
            {
                ThreadStart taskFunction = new ThreadStart(Exec);
                task = Resource.CreateTask("ServiceThread", TaskType.ServiceTask, 1, taskFunction, null);
            }
        }

        public static void AnnounceService(ServiceFB service)
        {
            // Outside Running state the callback runs synchronously on the caller and nothing is
            // queued.
            if (Resource.state != ResourceState.Running)
            {
                if (service != null)
                    service.__cb();
                return;
            }
            lock (task)
            {
                if (top == null)
                {
                    top = service;
                }
                else
                {
                    // Walks to the tail while checking for the service already in the list, so a
                    // block announced twice is queued once.
                    bool found = (top == service);
                    ServiceFB copy = top;
                    while (copy.next != null)
                    {
                        if (copy.next == service)
                        {
                            found = true;
                            break;
                        }
                        copy = copy.next;
                    }
                    if (found == false && copy != service)
                        copy.next = service;

                }
            }
            if (task != null)
                task.periodRemain = 0;
        }
        private static void Exec()
        {
            if (top != null)
            {
                // The count is fixed before any callback runs, so blocks announced during this
                // pass are appended after the counted ones and wait for the next run.
                ServiceFB copy = top.next;
                int count = 1;
                while (copy != null)
                {
                    count++;
                    copy = copy.next;
                }

                while (top != null && count > 0)
                {
                    top.__cb();
                    ServiceFB my;
                    lock (task)
                    {
                        my = top;
                        top = top.next;
                        my.next = null;
                    }
                    count--;
                }
            }
        }
    }
}
