/*
 * Object pool for bean instances: freed objects wait in a FIFO queue, handed-out objects sit in a
 * linked list, and Get and Free move an object between the two. Get never creates anything and
 * returns null when nothing is free, so the caller creates the object and records it as in use
 * with Add. Enumeration walks a snapshot of both lists. Dispose empties the pool, disposing each
 * IDisposable instance and passing the rest to an IAppBeanReleaser found on AppParent.
 */
using Mimevan.Tools.App.Local;
using System;
using System.Collections;
using System.Collections.Generic;

namespace Mimevan.Tools.Bus.Local
{
    [System.Diagnostics.DebuggerStepThrough()]
    internal class BaseAppServiceCache : IAppCache
    {
        /// <summary>
        /// Read only by Dispose to find the releaser, and only when the pool still holds objects.
        /// </summary>
        private IAppReptile __AppParent;

        public IAppReptile AppParent
        {
            [System.Diagnostics.DebuggerStepThrough()]
            get
            {
                return __AppParent;
            }

            [System.Diagnostics.DebuggerStepThrough()]
            set
            {
                __AppParent = value;
            }
        }

        /// <summary>
        /// Counts free and in-use objects together, e.g. 2 free plus 3 in use gives 5.
        /// </summary>
        public int Count
        {
            [System.Diagnostics.DebuggerStepThrough()]
            get
            {
                return FreeBeanList.Count + UsedBeanList.Count;
            }
        }

        /// <summary>
        /// Queue order means Get hands back the object that was freed longest ago.
        /// </summary>
        private Queue<object> FreeBeanList = new Queue<object>();
        private LinkedList<object> UsedBeanList = new LinkedList<object>();

        [System.Diagnostics.DebuggerStepThrough()]
        public void Add(object param)
        {
            // No duplicate check is made.
            UsedBeanList.AddLast(param);
        }


        [System.Diagnostics.DebuggerStepThrough()]
        public object Get()
        {
            // Null on an empty free queue tells the caller to create an object and Add it.
            if(FreeBeanList.Count > 0)
            {
                object obj = FreeBeanList.Dequeue();
                UsedBeanList.AddLast(obj);
                return obj;
            }
            return null;
        }

        [System.Diagnostics.DebuggerStepThrough()]
        public void Free(object param)
        {
            // LinkedList.Remove drops the first equal entry or returns false, so freeing an
            // unknown object or freeing one twice leaves the pool unchanged.
            if (UsedBeanList.Remove(param))
            {
                FreeBeanList.Enqueue(param);
            }
        }

        /// <summary>
        /// Forgets every object without disposing or releasing it, unlike Dispose.
        /// </summary>
        [System.Diagnostics.DebuggerStepThrough()]
        public void Clear()
        {
            FreeBeanList.Clear();
            UsedBeanList.Clear();
        }

        /// <summary>
        /// Copies both lists into a new list first, so changes to the pool during enumeration do
        /// not touch the iteration; free objects come before used ones.
        /// </summary>
        [System.Diagnostics.DebuggerStepThrough()]
        public IEnumerator<object> GetEnumerator()
        {
            List<object> enumerable = new List<object>();
            foreach (object item in FreeBeanList)
            {
                enumerable.Add(item);
            }
            foreach (object item in UsedBeanList)
            {
                enumerable.Add(item);
            }
            return new AppServiceCacheEnumerator(enumerable);
        }

        [System.Diagnostics.DebuggerStepThrough()]
        IEnumerator IEnumerable.GetEnumerator()
        {
            List<object> enumerable = new List<object>();
            foreach (object item in FreeBeanList)
            {
                enumerable.Add(item);
            }
            foreach (object item in UsedBeanList)
            {
                enumerable.Add(item);
            }
            return new AppServiceCacheEnumerator(enumerable);
        }

        /// <summary>
        /// Both lists are set to null, so the cache must not be used after Dispose. An IDisposable
        /// object is only disposed and never passed to the releaser.
        /// </summary>
        [System.Diagnostics.DebuggerStepThrough()]
        public void Dispose()
        {
            List<object> objs = new List<object>();
            if (FreeBeanList != null)
            {
                if(FreeBeanList.Count > 0)
                {
                    foreach(object item in FreeBeanList)
                    {
                        objs.Add(item);
                    }
                    FreeBeanList.Clear();
                }
                FreeBeanList = null;
            }
            if (UsedBeanList != null)
            {
                if (UsedBeanList.Count > 0)
                {
                    foreach (object item in UsedBeanList)
                    {
                        objs.Add(item);
                    }
                    UsedBeanList.Clear();
                }
                UsedBeanList = null;
            }
            if (objs.Count > 0)
            {
                // Looked up once for all items; if none is registered, objects that are not
                // IDisposable are simply dropped.
                IAppBeanReleaser appBeanReleaser = (AppParent.GetObjectByName(typeof(IAppBeanReleaser).FullName) as IAppBeanReleaser);
                foreach (object item in objs)
                {
                    IDisposable disposable = item as IDisposable;
                    if (disposable != null)
                    {
                        disposable.Dispose();
                    }
                    else
                    {
                        if(appBeanReleaser != null)
                        {
                            appBeanReleaser.Free(item);
                        }
                    }
                }
                objs.Clear();
            }
        }

        /// <summary>
        /// Wraps the enumerator of a snapshot list; Dispose releases both the inner enumerator and
        /// the list reference.
        /// </summary>
        [System.Diagnostics.DebuggerStepThrough()]
        internal class AppServiceCacheEnumerator : IEnumerator<Object>
        {

            private List<object> __BeanList;
            private IEnumerator<object> __Enumerator;

            public object Current
            {
                [System.Diagnostics.DebuggerStepThrough()]
                get
                {
                    return this.__Enumerator.Current;
                }
            }

            [System.Diagnostics.DebuggerStepThrough()]
            public bool MoveNext()
            {
                return this.__Enumerator.MoveNext();
            }

            [System.Diagnostics.DebuggerStepThrough()]
            public void Reset()
            {
                this.__Enumerator.Reset();
            }

            [System.Diagnostics.DebuggerStepThrough()]
            public void Dispose()
            {
                this.__Enumerator.Dispose();
                this.__Enumerator = null;
                this.__BeanList = null;
            }

            [System.Diagnostics.DebuggerStepThrough()]
            public AppServiceCacheEnumerator(List<object> param)
            {
                this.__BeanList = param;
                this.__Enumerator = this.__BeanList.GetEnumerator();
            }
        }
    }
}
