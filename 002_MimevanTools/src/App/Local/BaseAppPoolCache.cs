/*
 * Pools objects in two collections: a queue of idle objects and a linked list of objects that are
 * currently handed out. Count covers both. Add records a new object as in use, Get moves the
 * oldest idle object into use, and Free moves an in-use object back to the idle queue. Enumeration
 * works on a snapshot of both collections. Dispose gathers everything, empties the pool and
 * releases each object according to the factory.
 */
using System;
using System.Collections;
using System.Collections.Generic;

namespace Mimevan.Tools.App.Local
{
    /// <summary>
    /// APP池化对象缓存器（空闲对象队列及已启用对象链表）
    /// </summary>
    internal class BaseAppPoolCache : IAppCache, IAppChildren<IAppReptile>
    {
        private IAppReptile __AppParent;
        public IAppReptile AppParent { get => __AppParent; set => __AppParent = value; }

        private IAppClassBeanFactory __Factory;
        internal IAppClassBeanFactory Factory { get => __Factory; set => __Factory = value; }

        private Queue<object> FreeBeanList = new Queue<object>();

        private LinkedList<object> UsedBeanList = new LinkedList<object>();

        public int Count => FreeBeanList.Count + UsedBeanList.Count;

        public void Add(object param)
        {
            UsedBeanList.AddLast(param);
        }

        /// <summary>
        /// Returns null when no object is idle. Idle objects come back in the order they were
        /// freed. For example, Add(A), Add(B), Free(A) leaves idle [A] and used [B]. Get() then
        /// returns A and leaves used [B, A], with Count still 2.
        /// </summary>
        public object Get()
        {
            if (FreeBeanList.Count > 0)
            {
                object obj = FreeBeanList.Dequeue();
                UsedBeanList.AddLast(obj);
                return obj;
            }
            return null;
        }

        public void Free(object param)
        {
            // LinkedList.Remove returns false when the object is not in use. So freeing an object
            // twice, or freeing one that was never added, does not enqueue it again.
            if (UsedBeanList.Remove(param))
            {
                FreeBeanList.Enqueue(param);
            }
        }

        public void Clear()
        {
            FreeBeanList.Clear();
            UsedBeanList.Clear();
        }

        public IEnumerator<object> GetEnumerator()
        {
            // Copies the idle objects first, then the in-use ones. Later Get or Free calls
            // therefore do not disturb an enumeration in progress.
            List<object> objects = new List<object>();
            foreach (object obj in FreeBeanList)
            {
                objects.Add(obj);
            }
            foreach (object obj in UsedBeanList)
            {
                objects.Add(obj);
            }
            return new AppPoolCacheEnumerator(objects);
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            List<object> objects = new List<object>();
            foreach (object obj in FreeBeanList)
            {
                objects.Add(obj);
            }
            foreach (object obj in UsedBeanList)
            {
                objects.Add(obj);
            }
            return new AppPoolCacheEnumerator(objects);
        }

        public void Dispose()
        {
            // Every object is gathered before both collections are emptied and nulled, so
            // releasing happens after the pool is already empty.
            List<object> objects = new List<object>();
            if (FreeBeanList != null)
            {
                if (FreeBeanList.Count > 0)
                {
                    foreach (object obj in FreeBeanList)
                    {
                        objects.Add(obj);
                    }
                    FreeBeanList.Clear();
                }
                FreeBeanList = null;
            }
            if (UsedBeanList != null)
            {
                if (UsedBeanList.Count > 0)
                {
                    foreach (object obj in UsedBeanList)
                    {
                        objects.Add(obj);
                    }
                    UsedBeanList.Clear();
                }
                UsedBeanList = null;
            }
            // Without a factory, or when the factory is not disposable, the gathered objects are
            // dropped without being released.
            if (__Factory != null)
            {
                if (objects.Count > 0)
                {
                    if (__Factory.IsDisposable)
                    {
                        // The releaser is fetched before the code knows whether it is needed.
                        // AppParent must therefore be set whenever the factory is disposable and
                        // objects remain.
                        IAppBeanReleaser appBeanReleaser = __AppParent.GetObjectByName(typeof(IAppBeanReleaser).FullName) as IAppBeanReleaser;
                        if (__Factory.DisposeMethod != null)
                        {
                            foreach (object obj in objects)
                            {
                                // The configured dispose method is invoked with no arguments, so
                                // it must be parameterless.
                                __Factory.DisposeMethod.Invoke(obj, null);
                            }
                        }
                        else
                        {
                            foreach (object obj in objects)
                            {
                                IDisposable disposable = obj as System.IDisposable;
                                if (disposable != null)
                                {
                                    disposable.Dispose();
                                }
                                else
                                {
                                    if (appBeanReleaser != null)
                                    {
                                        appBeanReleaser.Free(obj);
                                    }
                                }
                            }
                        }
                    }
                    objects.Clear();
                }
                __Factory = null;
            }
        }

        /// <summary>
        /// APP池化对象缓存器的对象迭代器
        /// </summary>
        internal class AppPoolCacheEnumerator : IEnumerator<object>
        {
            /// <summary>
            /// Holds the snapshot list so the wrapped enumerator keeps a valid source. Dispose
            /// drops both references.
            /// </summary>
            private List<object> __BeanList;

            private IEnumerator<object> __Enumerator;

            public object Current => __Enumerator.Current;

            public bool MoveNext()
            {
                return __Enumerator.MoveNext();
            }

            public void Reset()
            {
                __Enumerator.Reset();
            }

            public void Dispose()
            {
                __Enumerator.Dispose();
                __Enumerator = null;
                __BeanList = null;
            }

            public AppPoolCacheEnumerator(List<object> param)
            {
                __BeanList = param;
                __Enumerator = __BeanList.GetEnumerator();
            }
        }
    }
}
